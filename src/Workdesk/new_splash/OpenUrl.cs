using UnityEngine;

/// <summary>
/// Button opening a web page.
/// </summary>
public class OpenUrl : BasicUIButton
{
    public string url;

    public override void ClickButton(bool notifyListeners)
    {
        base.ClickButton(notifyListeners);

        Application.OpenURL(url);
    }
}

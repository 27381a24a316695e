using System;
using UnityEngine;

/// <summary>
/// A note shown to the player during the first run tutorial. While it is up it takes the taps
/// on the screen: a tap closes it and tells whoever showed it.
/// </summary>
public class TutorialNotification : HierarchialInputReceiver
{
    public TextMesh notificationText;

    protected Action closedCallback;

    public bool IsShowing
    {
        get { return gameObject.activeSelf; }
    }

    public void Show(string localizationIdentifier, Action onClosed)
    {
        if (notificationText != null)
        {
            notificationText.text = localizationIdentifier.GetLocalizedStringForIdentifier();
        }
        closedCallback = onClosed;
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);

        Action callback = closedCallback;
        closedCallback = null;
        if (callback != null)
        {
            callback();
        }
    }

    // The note covers the whole screen
    public override bool HitTest(Ray ray)
    {
        return InputEnabled;
    }

    public override void OnEndClick(bool hit, Vector2 position, Ray ray)
    {
        if (!InputEnabled)
            return;

        base.OnEndClick(hit, position, ray);

        if (hit && clickStartedOnElement)
        {
            Close();
        }
    }
}

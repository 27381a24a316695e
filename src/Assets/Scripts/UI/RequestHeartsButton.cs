/*
 * On click, runs the base button behaviour, logs the not-enough-hearts social click to analytics
 * and sets up the ask-hearts dialog.
 */
using Boomlagoon.Monsu.Analytics;

public class RequestHeartsButton : GrayOnDisableButton 
{
    public AskHeartsDialog askHeartsDialog;

    public override void ClickButton(bool notifyListeners)
    {
        base.ClickButton(notifyListeners);
        SceneSingleton<MonsuAnalytics>.Instance.NotEnoughHeartsFacebookClicked();
        askHeartsDialog.Setup();
    }
}

/*
 * The black market header. It shows the remaining refresh count, enables the refresh button only
 * when refreshes remain, and shows the next refresh hour. Clicking refresh pushes the dialog named
 * by refreshPrompt.
 */
using UnityEngine;

public class BlackMarketDialog : BasicDialog
{
    public GrayOnDisableButton RefreshButton;
    public ScalableText Lefttimes;
    public ScalableText NextTime;
    public int TimesNum;
    public string refreshPrompt;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Removing the handler before adding it keeps a single handler across repeated enables.
        RefreshButton.InputReceiverClickedListeners -= refreshitems;
        RefreshButton.InputReceiverClickedListeners += refreshitems;
        SetUpRefresh();
        SetUpNext();
    }

    private void SetUpRefresh()
    {
        TimesNum = Singleton<GameState>.Instance.ConfigurationData.RefreshTimes;
        Lefttimes.Text = TimesNum.ToString();
        // A count of zero disables input and a positive count enables it; a negative count leaves
        // the button as it was.
        if (TimesNum == 0)
        {
            RefreshButton.InputEnabled = false;
        }
        else if (TimesNum > 0)
        {
            RefreshButton.InputEnabled = true;
        }
    }

    private void refreshitems(BasicInputReceiver clickedButton)
    {
        controller.PushDialog(refreshPrompt);
    }

    private void SetUpNext()
    {
        var nextTime = Singleton<GameState>.Instance.ConfigurationData.NextRefreshTime;
        // Compares the refresh's day with the current time shifted by 8 hours. Both branches
        // format the BlackMarketToday text with the refresh hour.
        var flag = nextTime.Day == Singleton<TimeManager>.Instance.GetCurrentTime().AddHours(8).Day;
         if (flag)
        {
            var stringMapping =  UtilityFunctions.GetLocalizationFunctionForIdentifier("BlackMarketToday");
            var tmpString = stringMapping(new object[] {nextTime.Hour});
            NextTime.Text = tmpString;
        }
        else
        {
            var stringMapping = UtilityFunctions.GetLocalizationFunctionForIdentifier("BlackMarketToday");
            var tmpString = stringMapping(new object[] { nextTime.Hour });
            NextTime.Text = tmpString;
        }
    }
}

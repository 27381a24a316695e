/*
 * Shows an activity group's title and a live countdown to its end time, or a localized "infinite"
 * text when the group has no end time. OnEnable clears the countdown flag and Setup sets it only
 * after parsing an end time, so Update redraws the time only while the flag is set.
 */
using Boomlagoon.Localization;
using UnityEngine;

public class ActivityTaskDialog : BasicDialog
{
    public ScalableText RemainingTime;
    public int CurrentActivityId;
    public ScalableText ActivityTitle;

    private System.DateTime EndTime;
    private bool showTime = false;

    protected override void OnEnable()
    {
        base.OnEnable();
        showTime = false;
        Setup();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        if (!showTime)
        {
            return;
        }

        var now = Singleton<TimeManager>.Instance.GetCurrentTime();

        // Counts whole minutes remaining, truncated. For example, 1565 minutes gives mins 5, then
        // span 26 gives hours 2 and days 1.
        var span = (int)EndTime.Subtract(now).TotalMinutes;

        var mins = span%60;

        span /= 60;

        var hours = span%24;

        var days = span/24;

        var playTimeStringFunc = UtilityFunctions.GetLocalizationFunctionForIdentifier("ActivityRemainingTime");
        RemainingTime.Text = playTimeStringFunc(new object[] {days, hours, mins});
    }

    void Setup()
    {
        GameConfigurationData.ActivityGroup activityGroup =
            Singleton<GameState>.Instance.ConfigurationData.GetActivityGroupByGroupId(CurrentActivityId);
        // An unknown group id leaves the title and time texts as they were and keeps the countdown
        // off.
        if (activityGroup == null)
            return;

        ActivityTitle.Text = activityGroup.ActivityTitle;

        string endTimeString = activityGroup.EndTime;
        if (endTimeString.Equals(string.Empty))
        {
            RemainingTime.Text = Localization.GetString(LocalizedString.ActivityRemainingTimeInfinity);
            return;
        }

        EndTime = System.DateTime.Parse(endTimeString);
        showTime = true;
    }
}

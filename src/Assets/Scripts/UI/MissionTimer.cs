/*
 * Every frame, shows the time between the current time from the TimeManager and the bonus
 * mission's end time in the game state, as whole hours plus leftover minutes. If there is no end
 * time, the text is empty.
 */
using System;
using UnityEngine;

/// <summary>
/// Time left to complete the bonus mission.
/// </summary>
public class MissionTimer : MonoBehaviour
{
    public ScalableText timeText;

    public void Setup(bool hide)
    {
        gameObject.SetActive(!hide);
        RefreshTime();
    }

    private void Update()
    {
        RefreshTime();
    }

    private void RefreshTime()
    {
        DateTime? endTime = Singleton<GameState>.Instance.CurrentWeeklyMissions.BonusMissionEndTime;
        if (!endTime.HasValue)
        {
            timeText.Text = string.Empty;
            return;
        }

        TimeSpan left = endTime.Value - Singleton<TimeManager>.Instance.GetCurrentTime();
        // A past end time shows as zero hours and zero minutes.
        if (left.TotalSeconds < 0)
        {
            left = TimeSpan.Zero;
        }

        // Hours are truncated from the total, so days fold into them: 27 hours 15 minutes left
        // shows as 27 and 15.
        timeText.Text = UtilityFunctions.GetLocalizationFunctionForIdentifier("LoadoutBonusMissionTimerHours").Invoke(new object[] { (int)left.TotalHours }) + " " +
            UtilityFunctions.GetLocalizationFunctionForIdentifier("LoadoutBonusMissionTimerMinutes").Invoke(new object[] { left.Minutes });
    }
}

/*
 * Rewrites the remaining tournament time every frame as days and hours.
 */
using System;
using UnityEngine;

public class WeeklyTournamentPanel : BasicInputReceiver
{
    public ScalableText tournamentRemainingText;

    protected void RefreshRemainingTime()
    {
        DateTime endTime = Singleton<GameController>.Instance.WeeklyTournament.TournamentEndDate;
        TimeSpan remaining = endTime.Subtract(Singleton<TimeManager>.Instance.GetCurrentTime());

        // Minutes are dropped, e.g. 2 days 5 hours 40 minutes shows "2d 5h"; a past end date shows
        // "0".
        tournamentRemainingText.Text = remaining.TotalSeconds < 0 ?  "0" : remaining.Days + "d " + remaining.Hours + "h";
    }

    protected override void Update()
    {
        base.Update();
        RefreshRemainingTime();
    }
}

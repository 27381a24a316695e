using System;
using UnityEngine;

/// <summary>
/// Lists the prizes of the weekly tournament and the time left until it ends.
/// </summary>
public class WeeklyTournamentPrizeDialog : BasicDialog
{
	public ScalableText remainingTimeText;

	protected override void Update()
	{
		base.Update();

		TimeSpan remaining = Singleton<GameController>.Instance.WeeklyTournament.TournamentEndDate.Subtract(Singleton<TimeManager>.Instance.GetCurrentTime());
		remainingTimeText.Text = remaining.TotalSeconds < 0 ? "0" : remaining.Days + "d " + remaining.Hours + "h";
	}
}

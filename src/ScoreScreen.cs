using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Result screen after a run: score, coins, distance and best score. If the run completed a mission, the mission
/// map and its reward are shown first. Closing it goes back to the menu.
/// </summary>
public class ScoreScreen : BasicDialog
{
	public ScalableText scoreText;
	public ScalableText coinsText;
	public ScalableText distanceText;
	public ScalableText bestScoreText;
	public GameObject personalBestVisuals;
	public WeeklyMissionDoneUI weeklyMissionUI;
	public BasicUIButton continueButton;

	protected override void Start()
	{
		base.Start();

		continueButton.InputReceiverClickedListeners -= Close;
		continueButton.InputReceiverClickedListeners += Close;
	}

	public void ShowRunningResults(Dictionary<string, float> results)
	{
		if (results == null)
		{
			ResultsShown();
			return;
		}

		scoreText.Text = GetResult(results, "score").ToString("N0");
		coinsText.Text = GetResult(results, "coins").ToString("N0");
		distanceText.Text = GetResult(results, "distance").ToString("N0");
		bestScoreText.Text = Singleton<GameState>.Instance.BestScore.ToString("N0");
		personalBestVisuals.SetActive(GetResult(results, "highscore") > 0);

		if (Singleton<GameController>.Instance.PendingRewards.ContainsRewardsOfType("reward"))
		{
			continueButton.gameObject.SetActive(false);
			weeklyMissionUI.OnCompleteListener = ResultsShown;
			weeklyMissionUI.Show();
		}
		else
		{
			ResultsShown();
		}
	}

	private static int GetResult(Dictionary<string, float> results, string key)
	{
		float value;
		return results.TryGetValue(key, out value) ? Mathf.FloorToInt(value) : 0;
	}

	private void ResultsShown()
	{
		weeklyMissionUI.OnCompleteListener = null;
		continueButton.gameObject.SetActive(true);

		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred(CustomSequenceManager.TutorialEventScoreScreenDone);
	}
}

using UnityEngine;

//Component that holds the counter for bonus mission streaks in world mission view.
public class BonusMissionStreak : MonoBehaviour
{
	public LocalizedText bonusMissionStreakCounter;

	//Counter for the bonus mission streak
	private int bonusMissionStreakCount;

	private void Start()
	{
		MissionManager missionManager = Singleton<GameState>.Instance.CurrentWeeklyMissions;

		//If it is activated, add the current bonus mission streak to the counter, otherwise show 0 in the streak.
		bonusMissionStreakCount = missionManager.FinishedBonusMissionCount;

		if (missionManager.CheckIfBonusMissionIsCompletable(false))
		{
			bonusMissionStreakCounter.Text = bonusMissionStreakCount.ToString("N0");
		}
		else
		{
			bonusMissionStreakCounter.Text = 0.ToString("N0");
		}

		missionManager.BonusMissionTimerListeners -= ChangeBonusMissionStreakCount;
		missionManager.BonusMissionTimerListeners += ChangeBonusMissionStreakCount;
	}

	private void OnDestroy()
	{
		Singleton<GameState>.Instance.CurrentWeeklyMissions.BonusMissionTimerListeners -= ChangeBonusMissionStreakCount;
	}

	//Change the bonus mission streak changes, due to bonus mission becoming completable or not.
	public void ChangeBonusMissionStreakCount(bool timerActive)
	{
		bonusMissionStreakCounter.Text = timerActive ? bonusMissionStreakCount.ToString("N0") : 0.ToString("N0");
	}
}

/*
 * Results-screen mission map that animates the weekly mission just finished and then hands control
 * back. SetupMissionReward stores the reward and calls SetupProgress. SetupProgress builds a
 * window of map entries, picks previousMission (active index minus one) and nextMission (active
 * index), and starts AnimateLastMissionDone. Claiming, or a watched ad confirmed by the server,
 * runs AnimateNextMissionOpen when a next mission exists. Otherwise it goes straight to
 * AnimationFlowDone, which hides this object and notifies weeklyMissionUI. Input is off during
 * each animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreScreenWeeklyMissionView : BasicInputReceiver
{
	public ScoreScreenClaimRewardButton claimButton;

	public MenuButtonWithVisibilityAnimations playAdButton;

	public MissionMap missionMap;

	public WeeklyMissionDoneUI weeklyMissionUI;

	public MissionLock missionLock;

	public int missionsToShowAfterCurrent = 20;

	public int missionsToShowBeforeCurrent = 20;

	protected MissionMapEntry previousMission;

	protected MissionMapEntry nextMission;

	protected Reward currentReward;

	public float delay1 = 1f;

	public float delay2 = 1f;

	public float delay3 = 1f;

	public float delay4 = 1f;

	public float delay5 = 1f;

	public Vector3 animationScrollSpeedMinMaxTarget = new Vector3(1f, 1f, 1f);

	protected bool weeklyDone;

	protected override void Start()
	{
		base.Start();
		this.claimButton.InputReceiverClickedListeners -= new BasicInputReceiver.InputReceiverClicked(this.ClaimClicked);
		this.claimButton.InputReceiverClickedListeners += new BasicInputReceiver.InputReceiverClicked(this.ClaimClicked);
		this.playAdButton.InputReceiverClickedListeners -= new BasicInputReceiver.InputReceiverClicked(this.PlayAdButtonClicked);
		this.playAdButton.InputReceiverClickedListeners += new BasicInputReceiver.InputReceiverClicked(this.PlayAdButtonClicked);
		// Both buttons start hidden; AnimateLastMissionDone later shows the claim button.
		this.claimButton.gameObject.SetActive(false);
		this.playAdButton.gameObject.SetActive(false);
	}

	public void SetupMissionReward(Reward reward)
	{
		this.currentReward = reward;
		this.weeklyDone = false;
		base.gameObject.SetActive(true);
		this.SetupProgress();
	}

	protected void ClaimClicked(BasicInputReceiver ir)
	{
		// With no next mission to open, the flow ends at once.
		if (this.nextMission != null)
		{
			base.StartCoroutine(this.AnimateNextMissionOpen());
			base.StartCoroutine(this.claimButton.Hide());
		}
		else
		{
			this.AnimationFlowDone();
		}
	}

	protected void PlayAdButtonClicked(BasicInputReceiver buttonClicked)
	{
		if (VkSdk.Instance.IsAdReady())
		{
			VkSdk.Instance.PlayAd(new VkSdk.SdkWatchAdEvent(this.PlayAdCallback));
		}
	}

	protected void PlayAdCallback(bool flag)
	{
		if (flag)
		{
			// The reward doubles only after both the ad and the server report success, and the
			// flow then continues as a claim.
			Singleton<GameController>.Instance.ServerHandler.ScoreScreenAdWatched(new Action<bool>(this.DoubleRewardCallback));
		}
	}

	protected void DoubleRewardCallback(bool flag)
	{
		if (flag)
		{
			this.weeklyMissionUI.SetDoubleReward(true);
			this.ClaimClicked(null);
		}
	}

	protected void AnimationFlowDone()
	{
		base.gameObject.SetActive(false);
		this.weeklyMissionUI.MapFlowDone();
	}

	protected void SetupProgress()
	{
		base.gameObject.SetActive(true);
		this.missionMap.Reset();
		MissionManager currentWeeklyMissions = Singleton<GameState>.Instance.CurrentWeeklyMissions;
		List<MissionDataEntry> list = new List<MissionDataEntry>();
		// Window start, clamped at 0: LowestMissionIndex 25 with 20 before gives 5, so
		// placeholders 5 to 24 come first; lowest 10 gives -10, which is clamped to 0.
		int num = currentWeeklyMissions.LowestMissionIndex - this.missionsToShowBeforeCurrent;
		if (num <= 0)
		{
			num = 0;
		}
		// Placeholder entries carry no mission; unless the lock rule below applies, those before
		// the loaded range are drawn done and those after it locked.
		for (int i = num; i < currentWeeklyMissions.LowestMissionIndex; i++)
		{
			list.Add(new MissionDataEntry(null, i));
		}
		for (int j = currentWeeklyMissions.LowestMissionIndex; j <= currentWeeklyMissions.HighestMissionIndex; j++)
		{
			list.Add(new MissionDataEntry(currentWeeklyMissions.GetMissionByIndex(j), j));
		}
		for (int k = currentWeeklyMissions.HighestMissionIndex + 1; k <= currentWeeklyMissions.HighestMissionIndex + this.missionsToShowAfterCurrent; k++)
		{
			list.Add(new MissionDataEntry(null, k));
		}
		this.missionMap.CreateMapCanvasForMissionCount(list.Count);
		this.missionMap.SetupMissionEntries(list, true);
		int currentActiveMissionIndex = currentWeeklyMissions.CurrentActiveMissionIndex;
		foreach (MissionMapEntry current in this.missionMap.MissionEntries)
		{
			int missionIndex = current.MissionDataEntry.MissionIndex;
			int finishedBonusMissionCount = currentWeeklyMissions.FinishedBonusMissionCount;
			// Entries at or past the next lock index are locked regardless of data, unless that
			// index is 1000 or more or exactly 25.
			if (missionIndex >= currentWeeklyMissions.NextLockMissionIndex && currentWeeklyMissions.NextLockMissionIndex < 1000 && currentWeeklyMissions.NextLockMissionIndex != 25)
			{
				current.Setup(MissionManager.MissionState.Locked, missionIndex, finishedBonusMissionCount);
				if (missionIndex == currentWeeklyMissions.NextLockMissionIndex)
				{
					this.missionLock.gameObject.SetActive(true);
					this.missionLock.Setup(currentWeeklyMissions.NextLockMissionIndex, currentWeeklyMissions.NextNextLockMissionIndex, currentWeeklyMissions.UnlockScoreNeed);
					// The lock widget takes this entry's x, keeps its own y and uses a fixed z of
					// 2.3.
					this.missionLock.transform.position = new Vector3(current.transform.position.x, this.missionLock.transform.position.y, 2.3f);
				}
			}
			else if (current.MissionDataEntry.Mission == null)
			{
				if (current.MissionDataEntry.MissionIndex < currentWeeklyMissions.LowestMissionIndex)
				{
					current.Setup(MissionManager.MissionState.Done, missionIndex, finishedBonusMissionCount);
				}
				else if (current.MissionDataEntry.MissionIndex > currentWeeklyMissions.HighestMissionIndex)
				{
					current.Setup(MissionManager.MissionState.Locked, missionIndex, finishedBonusMissionCount);
				}
			}
			else
			{
				MissionManager.MissionState stateForMission = Singleton<GameState>.Instance.CurrentWeeklyMissions.GetStateForMission(current.MissionDataEntry.Mission.Id);
				if (missionIndex == currentActiveMissionIndex)
				{
					// nextMission is assigned only while missions remain available to complete.
					if (currentWeeklyMissions.MissionsAvailableToComplete)
					{
						this.nextMission = current;
						this.nextMission.Setup(MissionManager.MissionState.Locked, missionIndex, finishedBonusMissionCount);
					}
				}
				else if (missionIndex == currentActiveMissionIndex - 1)
				{
					// Drawn in progress with one fewer finished bonus, floored at 0, so
					// AnimateLastMissionDone can flip it to done on screen.
					this.previousMission = current;
					this.previousMission.Setup(MissionManager.MissionState.InProgress, missionIndex, Math.Max(0, finishedBonusMissionCount - 1));
				}
				else
				{
					current.Setup(stateForMission, missionIndex, finishedBonusMissionCount);
				}
			}
		}
		// Index relative to the window start: active index 30 with num 10 gives 19.
		this.missionMap.ScrollToActiveIndex(this.missionMap.startScrollSpeedMinMaxTarget, currentWeeklyMissions.CurrentActiveMissionIndex - (num + 1));
		base.StartCoroutine(this.AnimateLastMissionDone());
	}

	protected IEnumerator AnimateLastMissionDone()
	{
		// Relies on SetupProgress having assigned previousMission.
		this.InputEnabled = false;
		yield return new WaitForSeconds(this.delay1);
		this.previousMission.Setup(MissionManager.MissionState.Done, this.previousMission.MissionDataEntry.MissionIndex, Singleton<GameState>.Instance.CurrentWeeklyMissions.FinishedBonusMissionCount);
		this.previousMission.PlaySoundAndParticles(true);
		yield return new WaitForSeconds(this.delay2);
		Debug.Log("PreviousMissionIndex : " + this.previousMission.MissionDataEntry.MissionIndex);
		// The reward is filled in and input re-enabled only after the claim button finishes
		// showing.
		yield return base.StartCoroutine(this.claimButton.Show());
		this.claimButton.ShowReward(this.currentReward);
		this.InputEnabled = true;
		yield break;
	}

	protected IEnumerator AnimateNextMissionOpen()
	{
		this.InputEnabled = false;
		this.previousMission.PlaySoundAndParticles(false);
		yield return new WaitForSeconds(this.delay4);
		// The next mission is redrawn with the current finished bonus count before the flow
		// closes.
		this.nextMission.Setup(MissionManager.MissionState.Locked, this.nextMission.MissionDataEntry.MissionIndex, Singleton<GameState>.Instance.CurrentWeeklyMissions.FinishedBonusMissionCount);
		this.InputEnabled = true;
		this.AnimationFlowDone();
		yield break;
	}
}

/*
 * Shows unlocked achievements one at a time. Start subscribes to the achievements manager, and
 * each unlock is queued in the list. A single coroutine then works through the queue in arrival
 * order, showing each achievement's icon and name while the show animation plays, and removing the
 * icon afterwards. The showingAchievements flag stops a second coroutine from starting, so unlocks
 * that arrive during a sequence are picked up by the loop already running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementsNotification : CrossSceneNotification 
{
	public List<Achievement> achievements = new List<Achievement>();
	public Animation showAnimation;
	public Transform iconPos;
	public ScalableText achievementName;

	protected bool showingAchievements;

	protected void Start()
	{
		Singleton<GameState>.Instance.AchievementsManager.AchievementCompletedListeners -= AchievementUnlocked;
		Singleton<GameState>.Instance.AchievementsManager.AchievementCompletedListeners += AchievementUnlocked;
	}

	protected void AchievementUnlocked(Achievement a)
	{
		achievements.Add(a);

		if(!showingAchievements)
		{
			StartCoroutine(AchievementSequence());
		}
	}

	protected IEnumerator AchievementSequence()
	{
		showingAchievements = true;

		while(achievements.Count > 0)
		{
			Achievement currentachievement = achievements[0];
			achievements.RemoveAt(0);

			string achievementIconName = currentachievement.IconId;
			Icon icon = null;

			// Without an IconsList in the scene the name and animation still play, only with no
			// icon.
			if (SceneSingletonRequireExisting<IconsList>.DoesInstanceExist)
			{
				icon = SceneSingletonRequireExisting<IconsList>.Instance.InstantiateIcon(achievementIconName);
				if (icon != null)
				{
					icon.transform.localPosition = Vector3.zero;
					UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(iconPos, icon.transform);
				}
			}

			achievementName.Text = currentachievement.Name;

			showAnimation.Play();
			yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(showAnimation, showAnimation.clip.name, 0));

			if (icon != null)
			{
				Destroy(icon.gameObject);
			}
		}

		showingAchievements = false;
	}
}

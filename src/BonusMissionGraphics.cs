using UnityEngine;

public class BonusMissionGraphics : MonoBehaviour
{
	public GameObject commonCard; //The common cards
	public GameObject rareCard; //The rare cards
	public GameObject epicCard; //The epic cards
	public GameObject buff; //Token (or other graphic) for buff, there are no visuals in mission for this right now so it will just be a placeholder
	public GameObject consumableDash;
	public GameObject consumableCard;
	public GameObject consumableMission;
	public GameObject consumablePowerup;
	public GameObject consumableMagnet;

	public GameObject lockedOrInProgressGraphics; //The graphics that covers the bonus mission in the mission list in photo mode. This graphics is used to hide that we deactivated the Rewards for the bonus mission until it is activated
	public GameObject completedGraphics; //The Check-button for completed bonus missions.
	public GameObject missedGraphics;

	//Show the correct graphics for the bonus mission
	public void ShowGraphics(ResourceType bonusRewardType, bool isCompleted, bool isCompletableBonusMission = false, bool isLockedBonusMission = false)
	{
		completedGraphics.SetActive(isCompleted);

		if (!isCompleted)
		{
			if (isLockedBonusMission)
			{
				Singleton<GameState>.Instance.CurrentWeeklyMissions.BonusMissionTimerListeners -= ShowMissedGraphics;
				Singleton<GameState>.Instance.CurrentWeeklyMissions.BonusMissionTimerListeners += ShowMissedGraphics;

				if (isCompletableBonusMission)
				{
					ShowMissedGraphics(true);
				}
			}

			lockedOrInProgressGraphics.SetActive(!isCompleted);
		}

		switch (bonusRewardType)
		{
		case ResourceType.cardPackCommon:
			commonCard.SetActive(true);
			break;
		case ResourceType.commonCard:
			commonCard.SetActive(true);
			break;
		case ResourceType.cardPackRare:
			rareCard.SetActive(true);
			break;
		case ResourceType.rareCard:
			rareCard.SetActive(true);
			break;
		case ResourceType.cardPackEpic:
			epicCard.SetActive(true);
			break;
		case ResourceType.epicCard:
			epicCard.SetActive(true);
			break;
		case ResourceType.cardBoostConsumable:
			consumableCard.SetActive(true);
			break;
		case ResourceType.dashBoostConsumable:
			consumableDash.SetActive(true);
			break;
		case ResourceType.missionBoostConsumable:
			consumableMission.SetActive(true);
			break;
		case ResourceType.magnetBoostConsumable:
			consumableMagnet.SetActive(true);
			break;
		case ResourceType.powerupBoostConsumable:
			consumablePowerup.SetActive(true);
			break;
		case ResourceType.missionRewardBuff:
			buff.SetActive(true);
			break;
		default:
			commonCard.SetActive(true);
			break;
		}
	}

	public void ShowMissedGraphics(bool isCompletable)
	{
		missedGraphics.SetActive(!isCompletable);
		lockedOrInProgressGraphics.SetActive(isCompletable);
	}

	public void OnDestroy()
	{
		Singleton<GameState>.Instance.CurrentWeeklyMissions.BonusMissionTimerListeners -= ShowMissedGraphics;
	}
}

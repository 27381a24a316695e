using UnityEngine;
using System.Collections;

/*
 * Carrier boost is a booster that either spawns at the beginning of the game 
 * to transport the hero on to a platform next to a ledge, or at the end of the game 
 * to rescue the hero and transport them to the platform after player character has ran out of lives. 
 * 
 * This class controls spawning the carrier, waiting for it to deliver the main character to the
 * appropriate destination, deactivates the carrier and fires event to notify that the carrier has 
 * finished its job. It also waits for the carrier object to become inactive before returning it
 * to the pool.
 */
public class CarrierBoost : Booster
{
	protected enum CarrierBoostState { StartBoost, EndBoost };

	public Carrier carrier;

	public bool startBoost;

	public bool endBoost;

	protected Carrier currentCarrierInstance;

	protected PlayerCharacter character;

	protected CarrierBoostState boostState;

	protected bool extendAlreadyInitialized = false;

    public override void Activate()
    {
        base.Activate();

		if (endBoost)
			player.CustomAfterDeathSequence.Add(PlayerHasDied);

		if(startBoost)
		{
			boostState = CarrierBoostState.StartBoost;
			StartCoroutine(ActivateCarrierBooster());
		}
		extendAlreadyInitialized = false;
    }

	protected IEnumerator ActivateCarrierBooster(bool allowDead = false)
	{
		//Wait until player is not doing anything
		while (player.IsPlayerCharacterReservedForCarrying || player.CurrentState == RunningCharacter.CharacterState.Carried)
		{
			yield return null;
		}
		player.IsPlayerCharacterReservedForCarrying = true;
		IngameController.Instance.showCardsHandler.ShowCardPaused(BoosterCardId, () => { SpawnAndActivateCarrier(allowDead); });
	}

	protected void SpawnAndActivateCarrier(bool allowDead)
	{
		SpawnCarrier(player.transform);
		currentCarrierInstance.AllowPlayerBeingDead = allowDead;
		player.IsPlayerCharacterReservedForCarrying = false;
		currentCarrierInstance.Activate();
		StartCoroutine(WaitForCarrierToTravel(player, currentPrimaryAttribute/IngameController.Instance.distanceScale));
	}

	protected void SpawnCarrier(Transform targetTransform)
	{
		currentCarrierInstance = ObjectPool.Get<Carrier>(carrier);
		currentCarrierInstance.gameObject.SetActive(true);
		currentCarrierInstance.transform.localScale = Vector3.Scale(currentCarrierInstance.transform.localScale, targetTransform.localScale);
	}

	protected IEnumerator WaitForCarrierToTravel(PlayerCharacter cha, float dist)
	{
		while (!currentCarrierInstance.IsBeingActive)
		{
			yield return null;
		}
		var startingX = cha.transform.position.x;
		while (Mathf.Abs(cha.transform.position.x - startingX) < dist)
		{
			yield return null;
		}
		currentCarrierInstance.Deactivate(false);
		CarrierDone();
		StartCoroutine(WaitForCarrierToDisappear());
	}

	protected bool PlayerHasDied(PlayerCharacter cha)
	{
		if (extendAlreadyInitialized)
			return true;
		character = cha;
		extendAlreadyInitialized = true;
		boostState = CarrierBoostState.EndBoost;
		IngameController.Instance.playerTarget.Paused = false;
		StartCoroutine(ActivateCarrierBooster(true));
		return true;
	}

	protected void CarrierDone()
	{
		if (endBoost && boostState == CarrierBoostState.EndBoost)
		{
			StartCoroutine(AfterDeathDismountSequence());
		}
	}

	protected IEnumerator AfterDeathDismountSequence()
	{
		player.CustomAfterDeathSequence.Remove(PlayerHasDied);

	    yield return null;
		
	    player.DoEndBoostSequence(player.endBoostFromCarrier);

	    yield return null;
	}

	protected IEnumerator WaitForCarrierToDisappear()
	{
		while (currentCarrierInstance != null)
		{
			if (currentCarrierInstance.IsBeingActive)
			{
				yield return null;
			}
			else
			{
				ObjectPool.Return(ref currentCarrierInstance);
			}
		}
	}

	public override void ShowInUI(Transform node)
	{
		SpawnCarrier(node);
		currentCarrierInstance.transform.parent = node;
		currentCarrierInstance.transform.position = node.position;

		MeshRenderer[] rendererArray;
		var bounds = UtilityFunctions.CalculateLocalBoundsFromChildren(currentCarrierInstance.gameObject, out rendererArray);

		bounds.size = UtilityFunctions.TransformIgnoreTranslation(currentCarrierInstance.transform, bounds.size);
		bounds.center = UtilityFunctions.TransformIgnoreTranslation(currentCarrierInstance.transform, bounds.center);
		var translate = Vector3.zero;
		translate.y = -bounds.center.y + bounds.extents.y;

        currentCarrierInstance.transform.position += translate;

	    if (currentCarrierInstance.GetComponent<Animation>() != null)
	    {
	    	currentCarrierInstance.GetComponent<Animation>().Play("idle");			
	    }
    }

	public override void HideFromUI(Transform node)
	{
		ObjectPool.Return(ref currentCarrierInstance);
	}
}

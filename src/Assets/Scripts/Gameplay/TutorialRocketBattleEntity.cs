/*
 * A tutorial rocket that resets instead of staying gone when the player dies. On the player's
 * before-death event it despawns, waits target.waitAfterEndBoost seconds, and wakes up again at
 * its first recorded position with visuals hidden. Visuals return when the tutorial manager
 * reports that the player has been resurrected. Both subscriptions are removed when the rocket
 * itself starts dying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialRocketBattleEntity : RocketBattleEntity {

	#region serializable fields
	public MeshRenderer[] visualsToHideWhenRespawning;
	#endregion
	#region private fields
	private Vector3 originalPosition;
	private bool playerHasDied = false;
	#endregion

	public override void WakeUp() {
		base.WakeUp();
		// The position is recorded only before the first player death, so every later reset
		// returns to that spot.
		if(!playerHasDied) {
			originalPosition = gameObject.transform.position;
			ShowVisuals(true);
		}
		else {
			gameObject.transform.position = originalPosition;
			ShowVisuals(false);
		}
		// Removing each handler before adding it avoids duplicate subscriptions across repeated
		// wakes.
		target.OnBeforeDeathListeners -= PlayerDiedInTutorial;
		target.OnBeforeDeathListeners += PlayerDiedInTutorial;
		SceneSingletonRequireExisting<IngameTutorialManager>.Instance.PlayerResurrectedListeners -= PlayerSpawnedInTutorial;
		SceneSingletonRequireExisting<IngameTutorialManager>.Instance.PlayerResurrectedListeners += PlayerSpawnedInTutorial;
	}

	void PlayerSpawnedInTutorial() {
		ShowVisuals(true);
	}

	void PlayerDiedInTutorial(BattleEntity entity, BattleEntity.DamageSourceType reason, BattleEntity battleEntity) {
		if(!gameObject.activeInHierarchy) {
			return;
		}
		// Inactive rockets ignore the event, so only ones currently in play reset.
		playerHasDied = true;
		Despawned();
		StartCoroutine(WaitAfterPlayerDeath());
		
	}

	IEnumerator WaitAfterPlayerDeath() {
		yield return new WaitForSeconds(target.waitAfterEndBoost);
		ShowVisuals(false);
		WakeUp();
	}

	public override void StartDyingSequence(BattleEntity.DamageSourceType reason, BattleEntity from) {
		base.StartDyingSequence(reason, from);

		// Unsubscribing stops a dead rocket from reacting to later player deaths or resurrections.
		target.OnBeforeDeathListeners -= PlayerDiedInTutorial;
		SceneSingletonRequireExisting<IngameTutorialManager>.Instance.PlayerResurrectedListeners -= PlayerSpawnedInTutorial;
	}
}

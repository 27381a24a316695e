/*
 * Makes a flying companion that repeatedly picks a building that has fallen behind it and flies
 * onto it. If an enemy destroys that building, the companion turns into a one-hit shield on the
 * player. IngameController reports entities coming into spawn range, and EntitySpawned keeps the
 * most recent building. CheckActivationLoop waits while Idle, FindTarget waits for a building far
 * enough behind, and FlyToTarget then moves the bug there in the Hovering state. The target's
 * death or despawn either raises the shield or respawns the bug near the player. Absorbing one hit
 * drops the shield and sends the bug back to Idle.
 */
using UnityEngine;
using System.Collections;

public class LadyBug : FlyingCompanion {
	public float ignoreOffsetHorizontal = -10f;	
	public Vector3 offsetFromBuilding = new Vector3(0f, 5f, 0f);
	public float flySpeedRatio = 6f;
	public GameObject shieldVisuals;
	public Vector3 offsetFromPlayerTargetRespawnLadyBug = new Vector3(10f, 0, 0);
	public float initializationTime = 2f;

	protected GameObject shieldInstance;
	
	/// <summary>
	/// Idle follows the player and counts down to the next search. Hovering flies to, then stays
	/// on, a target. Active means the shield is up on the player.
	/// </summary>
	protected enum LadyBugState {
		Idle,
		Hovering,
		Active
	}
	protected BattleEntity lastSpawnedBattleEntity;
	
	protected BattleEntity target;
	protected LadyBugState currentState = LadyBugState.Idle;

	public override void StartRunning ()
	{
		base.StartRunning ();
		currentState = LadyBugState.Idle;

		// Removing the handler before adding it keeps a single subscription when StartRunning runs
		// again, for example through ResumeLogic.
		SceneSingletonRequireExisting<IngameController>.Instance.OnEntityInSpawnRange -= EntitySpawned;
		SceneSingletonRequireExisting<IngameController>.Instance.OnEntityInSpawnRange += EntitySpawned;	
		shieldInstance = Instantiate(shieldVisuals) as GameObject;
		// The shield is parented to the first body node found, trying body, panda_body and
		// ogre_body in that order. It uses customization slots when the player has a
		// CustomizationItemHandler and a recursive child search otherwise. If no node matches, the
		// shield keeps no parent.
		if(player.GetComponent<CustomizationItemHandler>() == null )
		{
			if(UtilityFunctions.FindChildRecursive(player.transform, "body") != null)
			{
				shieldInstance.transform.parent = UtilityFunctions.FindChildRecursive(player.transform, "body");
			}
			else if(UtilityFunctions.FindChildRecursive(player.transform, "panda_body") != null)
			{
				shieldInstance.transform.parent = UtilityFunctions.FindChildRecursive(player.transform, "panda_body");
			}
			else if(UtilityFunctions.FindChildRecursive(player.transform, "ogre_body") != null)
			{
				shieldInstance.transform.parent = UtilityFunctions.FindChildRecursive(player.transform, "ogre_body");
			}
		}
		else
		{
			if(player.GetComponent<CustomizationItemHandler>().GetCustomizationSlot("body") != null)
			{
				shieldInstance.transform.parent = player.GetComponent<CustomizationItemHandler>().GetCustomizationSlot("body").transform;
			}
			else if(player.GetComponent<CustomizationItemHandler>().GetCustomizationSlot("panda_body") != null)
			{
				shieldInstance.transform.parent = player.GetComponent<CustomizationItemHandler>().GetCustomizationSlot("panda_body").transform;
			}
			else if(player.GetComponent<CustomizationItemHandler>().GetCustomizationSlot("ogre_body") != null)
			{
				shieldInstance.transform.parent = player.GetComponent<CustomizationItemHandler>().GetCustomizationSlot("ogre_body").transform;
			}
		}
		shieldInstance.transform.localPosition = Vector3.zero;
		shieldInstance.SetActive(false);
		StartCoroutine(CheckActivationLoop());
	}
	
	/// <summary>
	/// The countdown advances only while Idle, so time spent hovering or shielding does not count.
	/// The first wait is initializationTime; every later wait is primaryAttribute seconds.
	/// </summary>
	protected IEnumerator CheckActivationLoop() {
		float timeToActivate = initializationTime;
		while (true) {
			while (timeToActivate > 0f) {
				if (currentState == LadyBugState.Idle) {
					timeToActivate -= Time.deltaTime;
				}
				yield return null;
			}
			
			// This blocks until a target is set. FlyToTarget is started without waiting, so the
			// loop returns straight to a countdown that stays frozen while the state is Hovering.
			yield return StartCoroutine(FindTarget());
			
			currentState = LadyBugState.Hovering;
			
			StartCoroutine(FlyToTarget());
			
			timeToActivate = this.primaryAttribute;
		}
	}
	
	protected IEnumerator FindTarget() {
		target = null;
		// Search for a target
		while (target == null) {
			// A building qualifies only when its x is lower than the bug's by more than minus
			// ignoreOffsetHorizontal. With -10, a building at x 85 qualifies for a bug at x 100.
			if (lastSpawnedBattleEntity != null && lastSpawnedBattleEntity.VitalityStatus == BattleEntity.EntityVitalityStatus.Alive) {
				// The last spawned entity is still alive, so check if it is in the offset range
				if (lastSpawnedBattleEntity.transform.position.x - transform.position.x < ignoreOffsetHorizontal) {
					SetTarget(lastSpawnedBattleEntity);
				}
			}
			yield return null;
		}
	}
	
	protected IEnumerator FlyToTarget() {
		float speed = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.CurrentActualMoveSpeedInSeconds * flySpeedRatio;
		
		Vector3 targetPosition = target.transform.position + offsetFromBuilding;
		
		Vector3 startPos = transform.position;
		
		// t advances by speed over distance per second, so the flight takes distance divided by
		// speed seconds. For example, player speed 5 times ratio 6 gives 30, and a 60 unit gap
		// gives 0.5 per second, arriving in 2 seconds.
		float addition = speed / (transform.position - targetPosition).magnitude;
		bool moving = true;
		
		float t = 0f;
		// The flight stops early if the state leaves Hovering, for example when the target dies
		// mid-flight.
		while (moving && currentState == LadyBugState.Hovering) {
			if (t >= 1f) {
				moving = false;
				t = 1f;
			}
			
			transform.position = (1f - t) * startPos + t * targetPosition;
			
			t += Time.deltaTime * addition;
			
			yield return null;
		}
	}
	
	protected void SetTarget(BattleEntity t) {
		// Listeners on any previous target are cleared first, so the bug is subscribed to at most
		// one building at a time.
		RemoveTarget();
		
		target = t;
		target.OnDeathListeners += TargetDied;
		target.DespawnListeners += TargetDespawned;
	}
	
	protected void RemoveTarget() {
		if (target == null) {
			return;
		}
		
		target.OnDeathListeners -= TargetDied;
		target.DespawnListeners -= TargetDespawned;
		target = null;
	}

	protected void ActivateShield() {
		if (currentState == LadyBugState.Active) {
			return;
		}
		hideVisuals.SetActive (false);
		shieldInstance.SetActive(true);
		if (!Singleton<GameState>.Instance.EquippedCard.Equals(string.Empty))
		{
			shieldInstance.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
		currentState = LadyBugState.Active;
		
		// TookDamage goes at the front of the player's mitigator list and is removed again once it
		// has absorbed a hit.
		player.DamageMitigators.Insert(0, TookDamage);
	}
	
	protected void TookDamage(BoostablePlayerCharacter cha, ref int dmg, BattleEntity from, BattleEntity.DamageSourceType sourceType) {
		// Only a positive hit on a living player is absorbed. The damage becomes 0 and the shield
		// drops, so each shield stops one hit.
		if (dmg > 0 && cha.VitalityStatus == BattleEntity.EntityVitalityStatus.Alive) {
			dmg = 0;
			DeactivateShield();
		}
	}

	
	protected void DeactivateShield() {
		if (currentState != LadyBugState.Active) {
			return;
		}
		
		player.DamageMitigators.Remove(TookDamage);
		hideVisuals.SetActive(true);
		shieldInstance.SetActive(false);
		RespawnLadyBug();
	}
	
	protected void TargetDied(BattleEntity entity, BattleEntity.DamageSourceType reason, BattleEntity from) {
		RemoveTarget();
		
		// The shield is raised only when an enemy damage type destroyed the building. Any other
		// cause sends the bug back to Idle near the player.
		if (reason == BattleEntity.DamageSourceType.EnemyDefault || reason == BattleEntity.DamageSourceType.EnemyPower) {
			// Activate shield
			ActivateShield();
		} else {
			// Remove target without destroying shield
			RespawnLadyBug();
		}
	}
	
	protected void TargetDespawned(Respawnable respawnable) {
		RemoveTarget();

		RespawnLadyBug();
	}
	
	protected void RespawnLadyBug() {
		currentState = LadyBugState.Idle;
		gameObject.SetActive(true);
		// The bug reappears at the player target's position plus
		// offsetFromPlayerTargetRespawnLadyBug, and the Idle follow takes over from there.
		transform.position = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.GetTargetPosition() + offsetFromPlayerTargetRespawnLadyBug;
	}
	
	protected override void HandleMoving (float deltaTime)
	{
		// Outside Idle, normal following is skipped so that FlyToTarget's direct position writes
		// are not fought by follow movement.
		if (currentState != LadyBugState.Idle) {
			return;
		}
		base.HandleMoving (deltaTime);
	}
	
	protected void EntitySpawned(BattleEntity entity) {
		// Only buildings counted
		ActiveBattleEntity entityAsBattle = entity as ActiveBattleEntity;
		// Non-buildings leave lastSpawnedBattleEntity unchanged, so only the newest building is
		// ever a candidate.
		if (entityAsBattle == null || entityAsBattle.entityType != ActiveBattleEntity.EntityType.Building) {
			return;
		}
		
		lastSpawnedBattleEntity = entity;
	}
}

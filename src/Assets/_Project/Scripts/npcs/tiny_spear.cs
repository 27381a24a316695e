/*
 * Makes an NPC repeatedly throw volleys of pooled projectiles leftward at a random upward angle.
 * Activate caches the player, pregenerates ten instances of each weapon prototype and starts a
 * loop that calls TryThrow every throwTimeBetween seconds. TryThrow skips the turn while a volley
 * runs or the player is carried, reserved for carrying or not alive; otherwise ThrowSequence
 * starts currentPrimaryAttribute Throw coroutines spaced by timeBetweenSpawn. The throwing flag is
 * the only guard against overlapping volleys.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Holds a spear that can be occasionally thrown.
/// </summary>
public class tiny_spear : MonoBehaviour 
{
	public string carryTransformName = "hand_left";
	public float throwTimeBetween = 5;
	public float timeBetweenSpawn = 0.3f;
	public Vector3 weaponSpawnOffset = Vector3.zero;
	public Animation animationTarget;
	public AnimationClip animationToPlayOnThrow;
	public GameObject carryVisualsParent;
	public GameObject[] carryVisuals;
	public int currentPrimaryAttribute;
	public float projectileForceVariance = 10;
	public int projectileForce = -20;
	public int minAngleShootDirection = 20;
	public int maxAngleShootDirection = 60;
	public Transform optionalWeaponSpawnNode;
	public ParticleSystem[] optionalAttackParticles;
	public bool hideThrowVisualsOnThrow = true;
	public FlyingWeapon[] weaponPrototypes;
	public float weaponSpawnDelay;

	protected bool throwing;
	protected BoostablePlayerCharacter player;

	public void Activate()
	{
		player = SceneSingletonRequireExisting<IngameController>.Instance.Player;
		// Prespawn projectiles
		foreach (var proto in weaponPrototypes)
		{
			SceneSingleton<PrespawnHandler>.Instance.Pregenerate<FlyingWeapon>(proto, 10);
		}

		throwing = false;
		StartCoroutine(TryThrowSequence());
	}
	
	protected IEnumerator TryThrowSequence()
	{
		while (true)
		{
			yield return new WaitForSeconds(throwTimeBetween);
			TryThrow();
		}
	}
	
	/// <summary>
	/// Attempt throw.
	/// </summary>
	protected void TryThrow()
	{
		// Can't do this now
		if (throwing ||
			player.CurrentState == RunningCharacter.CharacterState.Carried ||
			player.IsPlayerCharacterReservedForCarrying ||
			player.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive)
			return;
		
		StartCoroutine(ThrowSequence());
	}
	protected IEnumerator ThrowSequence()
	{
		throwing = true;
		
		if (animationTarget != null && animationToPlayOnThrow != null)
		{
			animationTarget.Play(animationToPlayOnThrow.name);
		}
		// If currentPrimaryAttribute is zero or negative, the animation still plays but nothing is
		// thrown.
		for (int i = 0; i < currentPrimaryAttribute; i ++)
		{
			StartCoroutine(Throw());
			// With a spacing of zero, every Throw in the volley starts in the same frame.
			if (timeBetweenSpawn > 0)
				yield return new WaitForSeconds(timeBetweenSpawn);
		}
		
		throwing = false;
	}
	protected IEnumerator Throw()
	{
		var spawnTransform = optionalWeaponSpawnNode != null ? optionalWeaponSpawnNode : transform;
		
		int projVal = projectileForce;
		// This reduces to half the variance, so with the defaults it is always 5 and projVal is
		// -20 + 5 = -15.
		float variance =  (-projectileForceVariance * 0.5f + projectileForceVariance);
		projVal += Mathf.RoundToInt(variance);
		
		if (weaponSpawnDelay > 0)
		{
			yield return new WaitForSeconds(weaponSpawnDelay);
		}

		UtilityFunctions.OptionalPlayParticles(optionalAttackParticles);

		var briefcasePrefab = UtilityFunctions.GetRandomEntryFromList(weaponPrototypes);

		var inst = ObjectPool.Get<FlyingWeapon>(briefcasePrefab, false);
		inst.transform.position = spawnTransform.position;
		// Random angle
		var shootAngle = Random.Range(minAngleShootDirection, maxAngleShootDirection);
		// Random.Range on ints excludes the maximum, so the angle is 20 to 59 by default. A
		// negative rotation about z turns Vector3.left upward, so 90 would point straight up.
		Quaternion q = Quaternion.AngleAxis(-shootAngle, Vector3.forward);
		Vector3 dir = q * Vector3.left;

		// The speed is the player's current move speed plus projVal; if that sum is negative, the
		// projectile flies opposite to dir.
		inst.ShootToDirection(dir * (SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.CurrentActualMoveSpeedInSeconds + projVal), SceneSingletonRequireExisting<IngameController>.Instance.transform);

		yield return null;
	}
	protected void ShowCarryVisuals(bool val)
	{
		if (carryVisuals == null)
			return;
		foreach (var vis in carryVisuals)
		{
			vis.SetActive(val);
		}
	}
	// Detach visuals from the character
	protected void DetachCarryVisuals()
	{
		if (carryVisualsParent == null)
			return;
		// Parents the visuals to this object's own root transform.
		carryVisualsParent.transform.parent = transform;
	}
	// Reattach visuals as they were
	protected void AttachCarryVisuals(Transform carryTransform)
	{
		// Reparenting keeps world scale and changes localScale, so the old local scale is restored
		// afterwards.
		var localScale = carryVisualsParent.transform.localScale;
		carryVisualsParent.transform.parent = carryTransform;
		carryVisualsParent.transform.localScale = localScale;
		carryVisualsParent.transform.localPosition = Vector3.zero;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;

		Quaternion q = Quaternion.AngleAxis(-minAngleShootDirection, Vector3.forward);
		// The line's length is projectileForce, so with the negative default the drawn lines point
		// opposite to the throw direction.
		Vector3 Weightdir = projectileForce * (q * Vector3.left) + transform.position;

		Gizmos.DrawLine(transform.position, Weightdir);

		Quaternion q2 = Quaternion.AngleAxis(-maxAngleShootDirection, Vector3.forward);
		Vector3 Heightdir = projectileForce * (q2 * Vector3.left) + transform.position;
		
		Gizmos.DrawLine(transform.position, Heightdir);
		
		Gizmos.color = Color.magenta;
	}
}

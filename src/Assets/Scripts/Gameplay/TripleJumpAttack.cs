/*
 * Listens to the player's jump attempts. When JumpsAvailable equals MaxJumps minus 2 at the
 * attempt, it flashes and shakes the camera and then strikes one enemy with lightning. The target
 * is the closest living enemy to the player among those in a sphere at zapOffset that are left of
 * the player. Damage is dealt once, and a pooled lightning visual spawns only if TakeDamage
 * succeeds.
 */
using UnityEngine;

public class TripleJumpAttack : MonoBehaviour {

	public DestroyObjectAfterTimeHasPassed lightningVisuals;
	protected BoostablePlayerCharacter player;
	protected int requiredJumpsAvailableCount = 1;
	public int damage = 1;
	public Vector3 zapOffset = new Vector3(-11.72f, 0, 0);
    public float zapRadius = 25f;
    public string effectName = "particle_lightning_flash";
	public Vector3 spatialShakeForces = new Vector3(1.0f, 0.5f, 0),
			spatialShakeSpeeds = new Vector3(10, 10, 10);
	public Vector2 angularShakeForce = new Vector2(0.7f, 60),
		lightningRotationMinMax = new Vector2(-10, 10);
	public float shakeTime = 0.4f;


	void Start () {
		player = SceneSingletonRequireExisting<IngameController>.Instance.Player;
		player.OnJumpAttemptListeners -= PlayerTriedToJump;
		player.OnJumpAttemptListeners += PlayerTriedToJump;
		// For example, MaxJumps 3 gives 1, so the strike fires on an attempt made with one jump
		// remaining.
		requiredJumpsAvailableCount = player.MaxJumps - 2;
	}

	void Update () {
		
	}

	protected void PlayerTriedToJump(BoostablePlayerCharacter cha) {
		if(cha.CurrentState == RunningCharacter.CharacterState.Carried || cha.IsPlayerCharacterReservedForCarrying || cha.VitalityStatus != VitalityStatus.Alive) {
			return;
		}
		// An exact match is required, so attempts made with any other remaining count do nothing.
		if(cha.JumpsAvailable != requiredJumpsAvailableCount) {
			return;
		}
		Lighting(cha);
	}

	protected void Lighting(PlayerCharacter cha) {
		DoLightningEffects();
		// Aggregate all enemies that are hit by the lighting
		var colliders = Physics.OverlapSphere(transform.position + zapOffset, zapRadius, 1 << 
			LayerMask.NameToLayer(BattleEntity.Side.Enemy.ToString() + "Layer"));
		// The mask is built from the layer named after Side.Enemy plus "Layer". Starting at 1000
		// excludes anything farther than that, well outside the default radius of 25.
		var minDist = 1000f;
		BattleEntity targetToDamage = null;
		foreach(var coll in colliders) {
			var enemy = coll.GetComponent<BattleEntity>();
			if(enemy == null) {
				continue;
			}

			// Only enemies with a smaller x than the player are considered.
			if(enemy.transform.position.x < cha.transform.position.x) {
				var dist = Vector3.Distance(coll.transform.position, cha.transform.position);
				if(dist < minDist) {
					minDist = dist;
					targetToDamage = coll.GetComponent<BattleEntity>();
				}
			}
		}
		// Damage the closest enemy that is hit
		if(targetToDamage == null) {
			return;
		}

		if(!targetToDamage.OnSameSide(BattleEntity.Side.Enemy)
			|| targetToDamage.VitalityStatus != VitalityStatus.Alive) {
			return;
		}
		// The target's side and vitality are checked again before damage.
		if(targetToDamage.TakeDamage(damage, null, BattleEntity.DamageSourceType.EnemyPower)) {
			SpawnLightning(targetToDamage.transform.position);
		}
	}

	protected void DoLightningEffects() {
		if(effectName == null) {
			return;
		}
		SceneSingletonRequireExisting<IngameController>.Instance.cameraVisualEffects.PlayEffect(effectName);
		SceneSingletonRequireExisting<IngameController>.Instance.mainCameraController.shakeController.Shake(spatialShakeForces,
			angularShakeForce.x, shakeTime, spatialShakeSpeeds, angularShakeForce.y);
	}

	protected void SpawnLightning(Vector3 pos) {
		var lightning = ObjectPool.Get<DestroyObjectAfterTimeHasPassed>(lightningVisuals);
		// A random rotation around z is applied only when the range is valid; the default is -10
		// to 10 degrees.
		if(lightningRotationMinMax.x < lightningRotationMinMax.y) {
			var rotation = Quaternion.AngleAxis(Random.Range(lightningRotationMinMax.x, lightningRotationMinMax.y), Vector3.forward);
			lightning.transform.localRotation = rotation;
		}
		lightning.transform.position = pos;
		lightning.gameObject.SetActive(true);
	}

	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(transform.position + zapOffset, zapRadius);
	}
}

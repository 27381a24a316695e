/*
 * Explodes into a spread of pooled shrapnel projectiles when it hits an enemy or touches the
 * ground. Both enemy paths, physics collision and encounter callback, go through one handler that
 * checks ShouldHitEntity, deals damage, plays effects and spawns shrapnel. Ground contact spawns
 * shrapnel only when groundHit is unset and the bomb isn't dead, then defers to the base class.
 */
using UnityEngine;

/// <summary>
/// A straight traveling bouncing weapon that generates shrapnel after it collides.
/// </summary>
public class Clusterbomb : FlyingWeapon
{
	public FlyingWeapon shrapnelPrototype;
	public int          shrapnelCount = 2;
	public float        spawnArcDirection;
	public float        spawnArcAngle = 30;
	public Vector2      spawnStrengthMinMax = new Vector2(30, 50);
	
	protected override void Awake()
	{
		base.Awake();
		// Prespawn the shrapnels
		SceneSingleton<PrespawnHandler>.Instance.Pregenerate<FlyingWeapon>(shrapnelPrototype, 10);
	}
	
	protected override void CollidedWithBattleEntity(BattleEntity ent, Collider coll)
	{
		ClusterBombCollided(ent);
	}
	
	protected override void CollidedWithGround()
	{
		if (groundHit || VitalityStatus == EntityVitalityStatus.Dead)
			return;
		
		SpawnShrapnels();
		
		base.CollidedWithGround();
	}
	void ClusterBombCollided(BattleEntity ent)
	{
		if (!ShouldHitEntity(ent))
			return;
		// Exploder can damage
		if (dyingParticles != null)
			dyingParticles.Play();
		ent.TakeDamage(damage, this, DamageSourceType.EnemyDefault);
		UtilityFunctions.OptionalPlayAudio(hitEnemyAudio, false, 1);
		
		SpawnShrapnels();
		
		if (disappearOnEnemyHit)
			StartCoroutine(DyingSequence(BattleEntity.DamageSourceType.Unknown,null));
	}
	public override void EnemyEntityEncountered(BattleEntity ent)
	{
		ClusterBombCollided(ent);
	}
	
	protected void SpawnShrapnels()
	{
		for (int d = 0; d < shrapnelCount; d ++)
		{
			// Random angle
			var val = spawnArcDirection - spawnArcAngle * 0.5f + spawnArcAngle * Random.Range(0f, 1f);
			Vector3 up = Quaternion.AngleAxis(val, Vector3.forward) * Vector3.up;
			
			var inst = ObjectPool.Get<FlyingWeapon>(shrapnelPrototype, false);
			inst.transform.position = transform.position;
			// If the min is not below the max, x is used as a fixed speed; shrapnel is parented to
			// this bomb's parent.
			inst.ShootToDirection(up * ((spawnStrengthMinMax.x < spawnStrengthMinMax.y) ? Random.Range(spawnStrengthMinMax.x, spawnStrengthMinMax.y) : spawnStrengthMinMax.x),
			transform.parent);
		}
	}

	protected override void OnDrawGizmos()
	{
		base.OnDrawGizmos();
	}
}

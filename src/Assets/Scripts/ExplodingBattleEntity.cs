/*
 * Battle entity that switches to destroyed visuals and bursts into physics parts when it dies.
 * WakeUp restores the whole visuals, pregenerates parts once and stops particles. Collisions with
 * armed, non-dead player-side entities damage it. The dying sequence spawns parts and plays
 * particles, sound and an optional camera shake, then hands off to the base sequence.
 */
using UnityEngine;
using System.Collections;

public class ExplodingBattleEntity : ActiveBattleEntity
{
	public ExplosionPart[] parts;
	public ParticleSystem[] destructionParticles;
	public AudioClip destructionSound;
	public GameObject visualsWhole;
	public GameObject visualsDestroyed;
	public Vector3 spatialShakeForces = Vector3.zero;
	public Vector3 spatialShakeSpeeds = Vector3.one;
	public Vector2 angularShakeForce = Vector2.zero;
	public float shakeTime;
	public float maxTorqueOnSpawn = 500.0f;
	public float force = 20.0f;
	public float minAngle;
	public float maxAngle = 90.0f;
	public float zOffset = 0.5f;

	/// <summary>
	/// Set after the first pregeneration, so later WakeUp calls skip it.
	/// </summary>
	protected bool destructionPartsCached;

	public override void WakeUp ()
	{
		base.WakeUp ();
		ShowDestructionVisuals (false);
		CacheDestructionParts ();

		foreach (var par in destructionParticles) {
			par.Stop ();
		}
	}

	protected void CacheDestructionParts ()
	{
		if (destructionPartsCached) {
			return;
		}

		foreach (var valu in parts) {
			// Three instances of each part type are prepared ahead of time.
			SceneSingleton<PrespawnHandler>.Instance.Pregenerate (valu, 3);
		}

		destructionPartsCached = true;
	}

	protected override void CollidedWithBattleEntity (BattleEntity ent, Collider coll)
	{
		if (VitalityStatus != EntityVitalityStatus.Alive) {
			return;
		}

		if (ent.IsDisarmed || ent.VitalityStatus == BattleEntity.EntityVitalityStatus.Dead) {
			return;
		}

		if (!ent.OnSameSide (Side.Player)) {
			return;
		}

		base.CollidedWithBattleEntity (ent, coll);

		TakeDamage (ent.damage, ent, DamageSourceType.EnemyDefault);
	}

	protected override IEnumerator DyingSequence (DamageSourceType reason, BattleEntity from)
	{
		// The method has no yield, so it is not an iterator: all effects run as soon as it is
		// called, and the base sequence's enumerator is returned for the caller to run.
		SpawnExplosionParts ();
		ShowDestructionVisuals (true);
		SpawnParticles ();
		UtilityFunctions.OptionalPlayAudio (destructionSound, false, 1.0f);

		if (shakeTime > 0.0f) {
			SceneSingletonRequireExisting<IngameController>.Instance.mainCameraController.shakeController.Shake (spatialShakeForces, angularShakeForce.x, shakeTime, spatialShakeSpeeds, angularShakeForce.y);
		}

		return base.DyingSequence (reason, from);
	}

	protected void ShowDestructionVisuals (bool destroyed)
	{
		visualsWhole.SetActive (!destroyed);
		visualsDestroyed.SetActive (destroyed);
	}

	protected void SpawnParticles ()
	{
		if (destructionParticles == null) {
			return;
		}
		foreach (var par in destructionParticles) {
			par.Play ();
		}
	}

	protected virtual void SpawnExplosionParts ()
	{
		foreach (var valu in parts) {
			// The launch direction turns from left toward up as the angle grows; with minAngle 0
			// and maxAngle 90, a random value of 0.5 gives 45 degrees, up and to the left.
			var angle = Quaternion.AngleAxis (minAngle + (maxAngle - minAngle) * Random.Range (0.0f, 1.0f), Vector3.back) * Vector3.left;
			// Depth is spread over plus or minus zOffset, e.g. -0.5 to 0.5 with the default 0.5.
			var part = SceneSingleton<BattleEntitySpawner>.Instance.CreateEntity (valu, transform.position + new Vector3 (0.0f, 0.0f, -zOffset + Random.Range (0.0f, 2.0f) * zOffset)) as ExplosionPart;
			var rigid = part.GetComponent<Rigidbody> ();
			rigid.AddForce (angle * force, ForceMode.Impulse);
			rigid.AddTorque (0.0f, 0.0f, UnityEngine.Random.Range (-maxTorqueOnSpawn, maxTorqueOnSpawn));
			part.StartPullingDown ();
		}
	}
}

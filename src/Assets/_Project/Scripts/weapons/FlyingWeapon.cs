/*
 * Base projectile. ShootToDirection parents it, enables physics, applies an impulse and wakes it,
 * which resets the ground flag and starts the flight particles. A collision with an entity damages
 * it when ShouldHitEntity allows. Any physics collision counts as ground contact, which is handled
 * once per flight and can freeze the body or start dying. After despawning, the object returns to
 * ObjectPool, either at once or after a delay.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A straight traveling or bouncing weapon.
/// </summary>
public class FlyingWeapon : ActiveBattleEntity
{
    public AudioClip      hitEnemyAudio;
    public AudioClip      hitGroundAudio;
    public AudioClip      thrownAudio;
    public float          timeToWaitBeforeDestroyingAfterDeath;
    public ParticleSystem[] particlesToShowOnFlight;
    public bool           disappearOnEnemyHit;
    public bool           disappearOnCollision = true;
    public bool           stickAfterCollision;

    /// <summary>
    /// Set on the first ground contact and cleared by WakeUp, so ground handling runs once per
    /// launch.
    /// </summary>
    protected bool groundHit;

    bool localDefaultsSaved;
    Vector3    originalScale = Vector3.one;
    Quaternion originalOrientation = Quaternion.identity;

    public override void WakeUp()
    {
        UtilityFunctions.OptionalPlayAudio(thrownAudio, false);
        entityType = EntityType.Weapon;
        base.WakeUp();

        groundHit = false;

        ShowFlightParticles(true);
    }

    /// <summary>
    /// The first call records the current local scale and rotation; every later call restores them
    /// instead of recording.
    /// </summary>
    public void SetupLocalTransformDefaults()
    {
        if (!localDefaultsSaved)
        {
            localDefaultsSaved = true;
            this.originalScale = transform.localScale;
            this.originalOrientation = transform.localRotation;
        }
        else
        {
            transform.localScale = originalScale;
            transform.localRotation = originalOrientation;
        }
    }

    void ShowFlightParticles(bool val)
    {
        if (particlesToShowOnFlight == null)
            return;

        foreach (var particle in particlesToShowOnFlight)
        {
            if (val)
                particle.Play();
            else
                particle.Stop();
        }
    }
    /// <summary>
    /// An entity is hit only if this weapon is neither dead nor disarmed, the target is alive and
    /// the target is not on the weapon's side.
    /// </summary>
    protected virtual bool ShouldHitEntity(BattleEntity ent)
    {
        return VitalityStatus != EntityVitalityStatus.Dead &&
            !IsDisarmed &&
            ent.VitalityStatus == EntityVitalityStatus.Alive &&
            !ent.OnSameSide(sidedWith);
    }
    protected override void CollidedWithBattleEntity(BattleEntity ent, Collider coll)
    {
        if (!ShouldHitEntity(ent))
            return;

        if (dyingParticles != null)
            dyingParticles.Play();
        ent.TakeDamage(damage, this, DamageSourceType.EnemyDefault);
		// Tells the target it met this weapon, so the target's own EnemyEntityEncountered logic
		// runs.
		ent.EnemyEntityEncountered(this);
        UtilityFunctions.OptionalPlayAudio(hitEnemyAudio, false, 1);
        if (disappearOnEnemyHit)
            StartDyingSequence(DamageSourceType.Unknown,null);
    }
    /// <summary>
    /// Always returns false and applies no damage to the weapon.
    /// </summary>
    public override bool TakeDamage(int dmg, BattleEntity from, DamageSourceType sourceType)
    {
        return false;
    }
    public override void EnemyEntityEncountered(BattleEntity ent)
    {
        if (!ShouldHitEntity(ent))
            return;

        base.EnemyEntityEncountered(ent);
        ent.TakeDamage(damage, this, DamageSourceType.EnemyDefault);
        if (disappearOnEnemyHit)
            StartDyingSequence(DamageSourceType.Unknown,null);
    }

    /// <summary>
    /// Every collision, whatever it touches, goes through the ground handling.
    /// </summary>
    void OnCollisionEnter()
    {
        CollidedWithGround();
    }
    protected virtual void CollidedWithGround ()
    {
        // Continue sailing if dead
        if (VitalityStatus == EntityVitalityStatus.Dead && IsDisarmed)
            return;

        if (groundHit)
            return;
        
        UtilityFunctions.OptionalPlayAudio(hitGroundAudio, false);
        
        groundHit = true;
        ShowFlightParticles(false);

        // Sticking zeroes the velocity, makes the body kinematic, and disables constant force and
        // trajectory facing, so the weapon stays where it landed.
        if (stickAfterCollision && GetComponent<Rigidbody>() != null)
        {
            Rigidbody rgd = GetComponent<Rigidbody>();
            rgd.velocity = Vector3.zero;
            rgd.isKinematic = true;
            var constForce = GetComponent<ConstantForce>();
            if (constForce != null)
                constForce.enabled = false;
            var faceTrajectory = GetComponent<FaceTrajectoryScript>();
            if (faceTrajectory != null)
                faceTrajectory.enabled = false;
        }
     
        if (disappearOnCollision)
            StartDyingSequence(DamageSourceType.Unknown,null);
    }

    /// <summary>
    /// Needs a Rigidbody on the same object. Velocity is zeroed before the impulse so leftover
    /// motion does not add to it; an impulse of force F changes velocity by F divided by the body's
    /// mass. The weapon is armed only after WakeUp has run.
    /// </summary>
    public void ShootToDirection(Vector3 force, Transform parent)
    {
        transform.parent = parent;
        Rigidbody rgd      = GetComponent<Rigidbody>();
        rgd.isKinematic    = false;
        var constForce = GetComponent<ConstantForce>();
        if (constForce != null)
            GetComponent<ConstantForce>().enabled = true;
        var faceTrajectory = GetComponent<FaceTrajectoryScript>();
        if (faceTrajectory != null)
            faceTrajectory.enabled = true;
        rgd.velocity       = Vector3.zero;
        rgd.AddForce(force, ForceMode.Impulse);

        WakeUp();
        IsDisarmed = false;

    }

    public override void Despawned()
    {
        base.Despawned();
        // A delay of zero or less returns the object to the pool immediately; otherwise a
        // coroutine waits that many seconds first.
        if (timeToWaitBeforeDestroyingAfterDeath <= 0)
        {
            var self = this;
            ObjectPool.Return(ref self, true);
        }
        else
        {
            StartCoroutine(DestroyAfterTime(timeToWaitBeforeDestroyingAfterDeath));
        }
    }

    IEnumerator DestroyAfterTime(float time)
    {
        yield return new WaitForSeconds(time);
        var self = this;
        ObjectPool.Return(ref self, true);
    }
}

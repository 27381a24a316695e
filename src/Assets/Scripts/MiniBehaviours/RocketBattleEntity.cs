/*
 * Makes a rocket hazard that starts a fixed offset away from its placed position and flies back
 * along that offset toward it. WakeUp moves it to the start point and subscribes to the target's
 * death event. FixedUpdate waits until the player is within activationDistance. While the rocket
 * is still off screen, it keeps recomputing its per-step speed so that it reaches its placed
 * position when the player does. It then moves the rigidbody each physics step and starts or stops
 * the flying sound as it enters or leaves the camera's horizontal view.
 */
using UnityEngine;

public class RocketBattleEntity : ActiveBattleEntity
{
    public GameObject playerAttachNode;
    /// <summary>
    /// The rocket starts at its placed local position plus this offset and travels along the
    /// opposite direction, so the default starts it 100 units to the left and sends it right.
    /// </summary>
    public Vector3 offset = new Vector3(-100f, 0, 0);
    /// <summary>
    /// The rocket stays idle until it is within this world distance of the player's target
    /// position.
    /// </summary>
    public float activationDistance = 100f;

    public ScreenBorderIndicator indicator;

    public AudioClip projectileWakeUpAudio;
    public AudioClip projectileVisibleAudio;

    /// <summary>
    /// Flags and cached values that WakeUp resets on every spawn.
    /// </summary>
    protected bool startingPositionTracked;
    protected Vector3 relativeStartingPosition;
    protected Vector3 direction;
    protected bool alreadyKilledPlayer;
    protected float speed;
    /// <summary>
    /// Player speed used for the last speed calculation, so the speed is only recomputed when the
    /// player's speed changes.
    /// </summary>
    protected float targetSpeedWhenCalculatedInSeconds;

    protected AudioSource flyingAudioSource;

    protected bool isVisible;
    protected bool hasBeenActivated;

    public override void WakeUp()
    {
        base.WakeUp();
        // A rocket that wakes while the target is being carried is despawned at once, without
        // subscribing to the death event.
        if(target.CurrentState == RunningCharacter.CharacterState.Carried)
        {
            ForceDespawn();
            return;
        }

        alreadyKilledPlayer = false;
        weaponUsed = false;
        speed = 0f;
        targetSpeedWhenCalculatedInSeconds = 0f;
        relativeStartingPosition = transform.localPosition;
        // A unit vector pointing from the start point back to the placed position, e.g. offset
        // (-100,0,0) gives (1,0,0).
        direction = -(offset.normalized);
        transform.localPosition = relativeStartingPosition + offset;
        
        if(indicator != null)
        {
            indicator.Reset();
        }
        isVisible = false;
        hasBeenActivated = false;

        // Removed again in StartDyingSequence, so each wake-up is paired with one unsubscribe when
        // the rocket dies.
        target.OnDeathListeners += PlayerDied;
    }

    /// <summary>
    /// Any death of the target makes the rocket die as if it had left the screen.
    /// </summary>
    protected void PlayerDied(BattleEntity entity, DamageSourceType reason, BattleEntity battleEntity)
    {
        StartDyingSequence(DamageSourceType.OutOfScreen, null);
    }

    /// <summary>
    /// Chooses a speed so the rocket covers its offset in the time the player needs to reach the
    /// rocket's placed position. The player-to-mark distance is measured along the player's
    /// direction, and the rocket distance along the rocket's direction. For example, with the
    /// player 50 units short at 10 units/s, timeToHit is 5 s. The 100-unit offset then gives 20
    /// units/s, or 0.4 units per step at a 0.02 s fixed step.
    /// </summary>
    protected void CalculateSpeed()
    {
        if (SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.Paused || target == null)
        {
            return;
        }
        float currSpeed = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.CurrentActualMoveSpeedInSeconds;
        // An unchanged or zero player speed keeps the previous result and also avoids dividing by
        // zero.
        if (Mathf.Abs(targetSpeedWhenCalculatedInSeconds - currSpeed) <= float.Epsilon || Mathf.Approximately(0f, currSpeed))
        {
            return;
        }

        Vector3 targetPos = target.transform.position;
        // Converted into the parent's local space, the same space relativeStartingPosition uses.
        targetPos = transform.parent.InverseTransformPoint(targetPos);

        Vector3 targetDir = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.direction;
        float targetSpeed = currSpeed;

        Vector3 start = relativeStartingPosition + offset;

        Vector3 proj = (relativeStartingPosition - targetPos);
        proj = Vector3.Dot(proj, targetDir) * targetDir;

        float magnitude = proj.magnitude;
        float timeToHit = magnitude / targetSpeed;

        Vector3 rocketToMine = (relativeStartingPosition - start);
        rocketToMine = Vector3.Dot(rocketToMine, direction) * direction;

        // Because direction has length 1, this equals timeToHit and is used as the time divisor
        // below.
        targetSpeed = (direction * timeToHit).magnitude;
        magnitude = rocketToMine.magnitude;
        speed = magnitude / targetSpeed;

        // Converts units per second into a distance per FixedUpdate step, which is what
        // FixedUpdate adds to the position.
        speed *= Time.fixedDeltaTime;
        targetSpeedWhenCalculatedInSeconds = currSpeed;
    }

    public override void EnemyCollidedWithWeapon(ProxyWeapon weapon, BattleEntity entity)
    {
        PlayerCharacter player = entity as PlayerCharacter;
        // Only the player can be hit, and only once per spawn unless the first hit returned true.
        if(player == null || IsDisarmed || weaponUsed)
        {
            return;
        }
        if (player.Invincible)
            return;

        // A true result blocks later body collisions through alreadyKilledPlayer. A false one
        // marks the weapon as used, so further overlaps are ignored.
        if (entity.TakeDamage(weapon.damage, this, DamageSourceType.EnemyProjectile))
        {
            alreadyKilledPlayer = true;
        }
        else
        {
            weaponUsed = true;
        }
    }

    protected override void CollidedWithBattleEntity(BattleEntity ent, Collider coll)
    {
        // Nothing happens if either side is dead or the rocket already landed its hit on the
        // player.
        if (VitalityStatus == EntityVitalityStatus.Dead || ent.VitalityStatus == EntityVitalityStatus.Dead || alreadyKilledPlayer)
        {
            return;
        }
        if (!ent.IsDisarmed)
        {
            base.CollidedWithBattleEntity(ent, coll);
            // The rocket takes damage equal to the other entity's damage value.
            TakeDamage(ent.damage, ent, DamageSourceType.EnemyDefault);
        }
    }

    public override void StartDyingSequence(DamageSourceType reason, BattleEntity from)
    {
        base.StartDyingSequence(reason, from);
        target.OnDeathListeners -= PlayerDied;
        // Stops the flying sound. isVisible is left as is and is reset by the next WakeUp.
        RocketVisibilityChanged(false);
    }

    protected virtual void FixedUpdate()
    {
        if(VitalityStatus != EntityVitalityStatus.Alive)
        {
            return;
        }
        Vector3 playerPosition = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.GetTargetPosition();
        // The wake-up sound plays on the first physics step after each WakeUp, even before the
        // player is in range.
        if (!hasBeenActivated)
        {
            hasBeenActivated = true;
            RocketActivated();
        }
        // Squared distances are compared, so no square root is needed. Out of range, the rocket
        // neither moves nor tracks visibility.
        if ((transform.position - playerPosition).sqrMagnitude > (activationDistance * activationDistance))
        {
            return;
        }

        Vector3 position = Camera.main.WorldToViewportPoint(transform.position);
        // Horizontal viewport coordinates between 0 and 1 are on screen. Speed is only
        // recalculated while off screen, so it stays fixed once the rocket can be seen.
        if (position.x < 0 || position.x > 1)
        {
            if (isVisible)
            {
                RocketVisibilityChanged(false);
                isVisible = false;
            }
            CalculateSpeed();

        }
        else
        {
            if (!isVisible)
            {
                RocketVisibilityChanged(true);
                isVisible = true;
            }
        }
        

        if (Mathf.Abs(speed) < float.Epsilon)
        {
            return;
        }

        // Moves in world space by direction times the per-step speed through the rigidbody, so
        // physics collisions still fire.
        Vector3 destination = transform.position + direction * speed;

        rb.MovePosition(destination);
    }

    protected void RocketActivated()
    {
        UtilityFunctions.OptionalPlayAudio(projectileWakeUpAudio);
    }

    /// <summary>
    /// Does nothing without a clip. The returned source is kept so the matching hide call can stop
    /// that exact sound.
    /// </summary>
    protected void RocketVisibilityChanged(bool visible)
    {
        if(projectileVisibleAudio == null)
        {
            return;
        }
        if (visible)
        {
            flyingAudioSource = AudioManager.PlayClip(projectileVisibleAudio);
        }
        else if (flyingAudioSource != null)
        {
            flyingAudioSource.Stop();
            flyingAudioSource = null;
        }
    }
}

/*
 * Drives the player's runner: starting and restarting a run, jumping with a limited jump count,
 * moving with a rigidbody and character controller, and handing jumps, forces and ground checks to
 * a Mount while one is set. Death is staged. StartDyingSequence first offers the death to
 * CustomBeforeDeathSequence hooks, any of which can cancel it. DyingSequence then slows time,
 * shows zombie visuals and runs EndBounce, which throws the body up, lets it fall and slides it to
 * a stop. After that, CustomAfterDeathSequence hooks may take over, or Die reports the death to
 * IngameController. Resurrect undoes the zombie state and restarts the run with two jumps.
 */
using Boomlagoon.Monsu;
using Boomlagoon.Monsu.Analytics;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerCharacter : RunningCharacter
{
    /// <summary>
    /// Copied into both MaxHealth and Health whenever a run starts or restarts.
    /// </summary>
    public int startingHealth;
    public GameObject heroVisuals;
    public Renderer bodyMaterialTarget;
    public Material aliveMaterial;
    public Material deadMaterial;
    public Renderer[] hideOnDeathGraphics;
    /// <summary>
    /// Refilled on touching ground and on resurrection; a bounce leaves one jump fewer than this.
    /// </summary>
    public int MaxJumps = 2;
    /// <summary>
    /// Durations in real seconds for slowing time down and back up after death, and the lowest time
    /// scale reached in between.
    /// </summary>
    public float endBoostTimeSlowDurationStart = 1.0f;
    public float endBoostTimeSlowDurationEnd = 2f;
    public float endBoostTimeSlowMinScale = 0.1f;
    /// <summary>
    /// Throw-up force when dying, replaced by endBoostForceOnOutOfTheScreen when the reason is
    /// OutOfScreen.
    /// </summary>
    public Vector2 endBoostForce = new Vector2(-10.0f, 50.0f);
    public Vector2 endBoostForceOnOutOfTheScreen = new Vector2(-50.0f, 50.0f);
    public Vector2 endBoostFromCarrier = new Vector2(-10f, 0f);
    /// <summary>
    /// Seconds over which the death slide should decelerate. EndBounce sets acceleration to the
    /// slide speed divided by this value, e.g. 10 / 5 = 2.
    /// </summary>
    public float endBoostSlideTime = 5.0f;
    public AnimationClip faceplantAnimation;
    public AudioClip faceplantAudio;
    public float defaultEnemyClearRadius = 10f;
    public float angularVelocity = 1.0f;
    public float waitAfterEndBoost = 2.0f;
    /// <summary>
    /// Falling to or below this height counts as dying in a gap, and it also ends the falling phase
    /// of EndBounce.
    /// </summary>
    public float killHeight = -5f;
    /// <summary>
    /// Getting more than this far ahead of the target on the x axis kills the player with
    /// OutOfScreen.
    /// </summary>
    public float killDistanceXFromTarget = 14f;
    /// <summary>
    /// Downward speed applied when the player hits a roof while moving up.
    /// </summary>
    public float downForceOnAboveHit = 3f;
    public float waitTimeBetweenJumpsOnResurrection = 1f;
    /// <summary>
    /// Enabled and disabled together with the character controller, and set to ignore collisions
    /// with it.
    /// </summary>
    public Collider dummyCollider;

    protected PlayerTarget target;
    /// <summary>
    /// Counter rather than flag: each true set adds one and each false set removes one.
    /// </summary>
    protected int inputDisabled;
    protected Mount currentMount;
    protected bool reservedForCarrying;
    protected int jumpsAvailable;

    protected BattleEntity.DamageSourceType diedFromDamageType;
    protected BattleEntity diedFrom;

    protected Quaternion originalOrientation;
    protected Vector3 originalScale;
    protected bool forceForcesUpdate;
    protected int invincibleCount = 0;
    protected Rigidbody rb;

    /// <summary>
    /// Called in order when the player starts dying; the first hook that returns true stops the
    /// default dying sequence from starting.
    /// </summary>
    public List<Func<PlayerCharacter, BattleEntity.DamageSourceType, BattleEntity, bool>> CustomBeforeDeathSequence
    {
        get; private set;
    }
    /// <summary>
    /// Called in order once the death bounce ends; the first hook that returns true stops Die from
    /// being called.
    /// </summary>
    public List<Func<PlayerCharacter, bool>> CustomAfterDeathSequence
    {
        get; private set;
    }

    /// <summary>
    /// A counter, so overlapping sources of invincibility stack. Two true sets need two false sets
    /// before damage applies again. If the count goes below zero, an error is logged but the count
    /// is kept, so at -1 a single true set still leaves the player vulnerable.
    /// </summary>
    public bool Invincible
    {
        get
        {
            return invincibleCount > 0;
        }
        set
        {
            invincibleCount += (value ? 1 : -1);
            if (invincibleCount < 0)
            {
                Logger.Error("Invincible count below zero! ( " + invincibleCount + ")");
            }
        }
    }
    
    public bool IsPlayerCharacterReservedForCarrying
    {
        get;
        set;
    }

    public bool PlayerInputDisabled
    {
        get
        {
            return inputDisabled > 0;
        }
        set
        {
            inputDisabled += (value) ? 1 : -1;
        }
    }

    /// <summary>
    /// Reads and writes the mount's counter while mounted, so jumps spent on a mount do not change
    /// the player's own count.
    /// </summary>
    public int JumpsAvailable
    {
        get
        {
            if (IsMounted)
            {
                return Mount.JumpsAvailable;
            }
            return jumpsAvailable;
        }
        set
        {
            if (IsMounted)
            {
                Mount.JumpsAvailable = value;
            }
            else
            {
                jumpsAvailable = value;
            }
        }
    }
    public override bool IsGrounded
    {
        get
        {
            if (IsMounted)
            {
                return Mount.IsGrounded();
            }
            return base.IsGrounded;
        }
        protected set
        {
            base.IsGrounded = value;
        }
    }

    public override bool IsTouchingWall
    {
        get
        {
            if (IsMounted)
            {
                return Mount.IsTouchingWall();
            }
            // The flags come from the controller's most recent Move call.
            return (charController.collisionFlags & CollisionFlags.Sides) != 0;
        }
    }

    public override bool IsTouchingRoof
    {
        get
        {
            if (IsMounted)
            {
                return Mount.IsTouchingRoof();
            }
            return (charController.collisionFlags & CollisionFlags.Above) != 0;
        }
    }

    public Mount Mount
    {
        get
        {
            return currentMount;
        }
        // Mounting forces the grounded state and makes the rigidbody kinematic. Setting null
        // switches physics back on.
        set
        {
            currentMount = value;
            if (currentMount != null)
            {
                IsGrounded = true;
            }
            EnablePhysics(currentMount == null);
        }
    }
    public bool IsMounted
    {
        get
        {
            return (currentMount != null);
        }
    }

    /// <summary>
    /// Root of the mount while mounted, otherwise this object.
    /// </summary>
    public Transform PlayerRootTransform
    {
        get
        {
            return (IsMounted) ? currentMount.GetRootNode().transform : transform;
        }
    }
    
    protected override void Awake()
    {
        base.Awake();
        // The hook lists exist only after Awake, so hooks must be added after it has run.
        CustomBeforeDeathSequence = new List<Func<PlayerCharacter, BattleEntity.DamageSourceType, BattleEntity, bool>>();
        CustomAfterDeathSequence = new List<Func<PlayerCharacter, bool>>();
        // Kept for RestoreOriginalOrientation, which undoes the rotation and scale changes made
        // while dying or being carried.
        originalScale = transform.localScale;
        originalOrientation = transform.localRotation;
        rb = GetComponent<Rigidbody>();
    }

    public override void StartRunning()
    {
        StartRunningCommon();
    }

    /// <summary>
    /// Resurrect starts DoubleJumpAfterResurrection itself and then calls this method, which starts
    /// a second one. Each jump still returns early once JumpsAvailable reaches zero.
    /// </summary>
    public void StartRunningAfterDeath()
    {
        StartRunningCommon();
        StartCoroutine(DoubleJumpAfterResurrection());
    }

    private void StartRunningCommon()
    {
        sidedWith = Side.Player;
        IsPlayerCharacterReservedForCarrying = false;
        // The target, health and invincibility are reset before base.StartRunning, so the base
        // starts with the run's fresh values.
        CurrentState = CharacterState.Idle;
        target = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget;
        invincibleCount = 0;
        MaxHealth = startingHealth;
        Health = startingHealth;
        base.StartRunning();

        // Physics and collisions are turned back on here because dying turns both off.
        ActAsPlayer = true;
        EnablePhysics(true);
        EnableCollisions(true);
    }

    protected virtual void OnEnable()
    {
        // Takes an audio source for the walking clip while enabled and returns it on disable.
        walkingAudioSource = UtilityFunctions.GetAudioSourceForClip(walkAudio, this);
    }

    protected virtual void OnDisable()
    {
        UtilityFunctions.ReturnAudioSource(walkingAudioSource);
    }

    public override bool TakeDamage(int dmg, BattleEntity from, DamageSourceType sourceType)
    {
        // Damage is ignored while invincible, and false is returned as for any hit that did not
        // land.
        if (Invincible)
            return false;

        return base.TakeDamage(dmg, from, sourceType);
    }

    public override void StartDyingSequence(DamageSourceType reason, BattleEntity from)
    {
        // Only a living player can start dying, so repeated fatal hits are ignored.
        if (VitalityStatus != EntityVitalityStatus.Alive)
            return;

        bool resetSequence = false;
        if(CustomBeforeDeathSequence.Count >= 0)
        {
            for(int i = 0; i < CustomBeforeDeathSequence.Count; i++)
            {
                // Each hook gets the reason and the source of the fatal hit. Later hooks are
                // skipped once one returns true.
                resetSequence = CustomBeforeDeathSequence[i].Invoke(this, reason, from);
                if (resetSequence)
                {
                    break;
                }
            }  
        }

        if (!resetSequence)
        {
            base.StartDyingSequence(reason, from);
            return;
        }
    }

    /// <summary>
    /// While mounted, the mount resets instead. On foot and alive, a character still in the jumping
    /// state lands, otherwise the walk cycle resumes with a 0.3 blend.
    /// </summary>
    public virtual void ResetAnimationState()
    {
        if (IsMounted)
        {
            Mount.ResetAnimationState();
            return;
        }
        if(IsGrounded && VitalityStatus == EntityVitalityStatus.Alive)
        {
            if(CurrentState == CharacterState.Jumping)
            {
                StartCoroutine(Land());
            }
            else
            {
                PlayAnimation(walkAnimation.name, true, 0.3f);
            }
        }
    }

    public override bool IsCommonLogicOverridden()
    {
        return IsMounted || base.IsCommonLogicOverridden();
    }
    /// <summary>
    /// True swaps in the dead material, plays the dying particles and hides the listed renderers;
    /// false reverses all three.
    /// </summary>
    protected void ShowZombieState(bool val)
    {
        if(dyingParticles != null)
        {
            if (val)
                dyingParticles.Play();
            else
                dyingParticles.Stop();
        }

        bodyMaterialTarget.material = (val) ? deadMaterial : aliveMaterial;

        foreach (var hideOnDeathGraphic in hideOnDeathGraphics)
        {
            hideOnDeathGraphic.enabled = !val;
        }
    }

    protected override IEnumerator DyingSequence(DamageSourceType reason, BattleEntity from)
    {
        // Unmounts first, so the death bounce moves the player and not the mount.
        ForceUnmount();
        
        AnimationTarget.Stop();
        walkingAudioSource.Stop();
        WorldPart part = SceneSingletonRequireExisting<IngameController>.Instance.worldGenerator.GetPartCurrentlyAtTarget();

        // Stored so NotifyNextAfterDeathSequence can pass the same reason and source to Die once
        // the bounce ends.
        diedFromDamageType = reason;
        diedFrom = from;
        SceneSingleton<MonsuAnalytics>.Instance.PlayerDied(reason, from, part);
        StartCoroutine(TimeSlowSequence(endBoostTimeSlowDurationStart, endBoostTimeSlowDurationEnd, endBoostTimeSlowMinScale));

        SceneSingleton<AmbientAudioHandler>.Instance.PitchAudioDown(AmbientAudioHandler.AmbientAudioType.IngameRunning);
        ShowZombieState(true);
        // DoEndBoostSequence only proceeds while VitalityStatus is Zombie.
        DoEndBoostSequence(reason == DamageSourceType.OutOfScreen ? endBoostForceOnOutOfTheScreen: endBoostForce);
        yield break;
    }

    /// <summary>
    /// Does nothing for a living player. Clears enemies within defaultEnemyClearRadius and restores
    /// the ambient audio and alive visuals. It refills jumps, clears the speed modifier and
    /// restarts the run with two jumps.
    /// </summary>
    public void Resurrect()
    {
        if (VitalityStatus == EntityVitalityStatus.Alive)
            return;

        UtilityFunctions.DestroyEnemiesAroundArea(this, transform.position, defaultEnemyClearRadius);
        SceneSingleton<AmbientAudioHandler>.Instance.PlayAudio(AmbientAudioHandler.AmbientAudioType.IngameRunning);

        diedFrom = null;
        ShowZombieState(false);
        diedFromDamageType = DamageSourceType.Unknown;
        // The target stays paused when the current weekly mission is completed and the tutorial
        // sequence is not running; otherwise it resumes.
        if (Singleton<GameState>.Instance.CurrentWeeklyMissions.IsCurrentMissionCompleted && !Singleton<CustomSequenceManager>.Instance.IsCustomSequenceActive(typeof(IngameTutorialSequence).ToString()))
        {
            target.Paused = true;
        } 
        else
        {
            target.Paused = false;
        }
        
        jumpsAvailable = MaxJumps;
        target.SetTemporarySpeedModifier(0f);
        RestoreOriginalOrientation();
        StartCoroutine(DoubleJumpAfterResurrection());
        StartRunningAfterDeath();
    }

    /// <summary>
    /// Two jumps separated by waitTimeBetweenJumpsOnResurrection seconds. The wait uses scaled
    /// time, so it stretches while timeScale is below 1.
    /// </summary>
    public IEnumerator DoubleJumpAfterResurrection()
    {
        StartCoroutine(SceneSingletonRequireExisting<IngameController>.Instance.Player.Jump());
        yield return new WaitForSeconds(waitTimeBetweenJumpsOnResurrection);
        StartCoroutine(SceneSingletonRequireExisting<IngameController>.Instance.Player.Jump());
    }
    
    public void EnableCollisions(bool val)
    {
        // The dummy collider follows the controller's state, and the collision between the two is
        // re-ignored whenever they are switched on.
        charController.enabled = val;
        dummyCollider.enabled = val;

        if (val)
            Physics.IgnoreCollision(charController, dummyCollider);
    }

    public void DoEndBoostSequence(Vector3 force)
    {
        if (VitalityStatus != EntityVitalityStatus.Zombie)
            return;

        StartCoroutine(EndBounceSequence(force));
    }

    /// <summary>
    /// Plays the dying animation and sound and clears leftover forces before the bounce, then waits
    /// for the whole bounce before passing the death on.
    /// </summary>
    protected IEnumerator EndBounceSequence(Vector3 force)
    {
        PlayAnimation(dyingAnimation.name, true, 0f);
        UtilityFunctions.OptionalPlayAudio(dyingAudio);

        additionalForce = Vector2.zero;
        yield return StartCoroutine(EndBounce(force));
        NotifyNextAfterDeathSequence();
    }

    /// <summary>
    /// Runs only for a zombie, so a player already resurrected or dead skips it.
    /// </summary>
    protected void NotifyNextAfterDeathSequence()
    {
        if (VitalityStatus != EntityVitalityStatus.Zombie)
            return;

        bool diedTheRealWay = false;
        if (CustomAfterDeathSequence.Count >= 0)
        {
            for (int i = 0; i < CustomAfterDeathSequence.Count; i++)
            {
                diedTheRealWay = CustomAfterDeathSequence[i].Invoke(this);
                if (diedTheRealWay)
                {
                    break;
                }
            }
        }

        if (!diedTheRealWay)
        {
            Die(diedFromDamageType, diedFrom);
        }
    }

    /// <summary>
    /// Eases timeScale from 1 down to minscale over startDuration, then back up over endDuration,
    /// before finally setting it to exactly 1. Progress uses realtimeSinceStartup, because scaled
    /// deltaTime would shrink as time slows. Each frame is a blend: with minscale 0.1 and an eased
    /// value of 0.5, the first phase gives 0.5 + 0.05 = 0.55. The t &gt;= 1 check runs before the
    /// blend, so the last frame of each phase uses t = 1.
    /// </summary>
    protected IEnumerator TimeSlowSequence(float startDuration, float endDuration, float minscale)
    {
        float t = 0f;
        float add = 1f / startDuration;
        bool isActive = true;
        float previousTime = Time.realtimeSinceStartup;
        while (isActive)
        {
            if(t >= 1f)
            {
                isActive = false;
                t = 1f;
            }
            float timedelta = Time.realtimeSinceStartup - previousTime;
            previousTime = Time.realtimeSinceStartup;
            float curr = UtilityFunctions.TweenExponentialOut(t);

            Time.timeScale = (1f - curr) + curr * minscale;

            t += add * timedelta;
            yield return null;
        }

        t = 0f;
        isActive = true;
        // previousTime carries over, so the pause between phases is not counted twice.
        add = 1f / endDuration;

        while (isActive)
        {
            if (t >= 1f)
            {
                isActive = false;
                t = 1f;
            }
            float timedelta = Time.realtimeSinceStartup - previousTime;
            previousTime = Time.realtimeSinceStartup;
            float curr = UtilityFunctions.TweenExponentialIn(t);

            Time.timeScale = (1f - curr) * minscale + curr;

            t += add * timedelta;
            yield return null;
        }
        Time.timeScale = 1f;
    }

    protected void EnablePhysics(bool val, bool force = false)
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        // A kinematic rigidbody is left to scripted movement, and interpolation is only used while
        // physics drives the body.
        rb.isKinematic = !val;
        rb.interpolation = (val) ? RigidbodyInterpolation.Interpolate : RigidbodyInterpolation.None;
    }

    /// <summary>
    /// Runs the body through the death bounce in four phases. It rises with collisions off, moving
    /// the transform directly while additionalForce.y is positive. It falls with collisions on
    /// through MoveCharacter until grounded or below killHeight. It slides with the faceplant until
    /// the x force reaches zero or hits a wall. Finally it waits and restores movement settings.
    /// forceForcesUpdate keeps FixedUpdate calling UpdateForces throughout, even though the player
    /// is no longer alive.
    /// </summary>
    protected IEnumerator EndBounce(Vector2 force)
    {
        forceForcesUpdate = true;
        RestoreOriginalOrientation();
        IsGrounded = false;
        // Gaps are filled during the bounce so the body has ground to land on.
        SceneSingletonRequireExisting<IngameController>.Instance.gapFillController.ActivateFillGaps();
        EnableCollisions(false);
        EnablePhysics(false);
        float originalAcceleration = acceleration;
        additionalForce = force;
        
        yield return new WaitForFixedUpdate();
        while (additionalForce.y > 0f)
        {
            var mv = Vector3.zero;
            mv.y = GetForceY();
            mv.x = additionalForce.x + CalculateNeededForceToFollowTarget();
            transform.position += mv * Time.deltaTime;
            yield return null;
        }
        EnableCollisions(true);

        Vector3 position;
        do
        {
            var mv = Vector3.zero;
            mv.y = GetForceY();
            mv.x = additionalForce.x + CalculateNeededForceToFollowTarget();
            MoveCharacter(mv * Time.deltaTime);
            yield return null;

            if(CalculateGrounding())
            {
                break;
            }
            position = transform.position;
        }
        while (position.y > killHeight);

        // Starts the slide at the target's speed, pointing backwards, and sets acceleration so the
        // slide would last endBoostSlideTime seconds.
        additionalForce.x = -target.CurrentActualMoveSpeedInSeconds;
        acceleration = Mathf.Abs(additionalForce.x) / endBoostSlideTime;

        PlayAnimation(faceplantAnimation.name, false, 0f);
        walkingAudioSource.clip = faceplantAudio;
        walkingAudioSource.loop = false;
        walkingAudioSource.Play();
        while (!Mathf.Approximately(additionalForce.x, 0f))
        {
            if ((charController.collisionFlags & CollisionFlags.Sides) != 0)
            {
                additionalForce.x = 0f;
            }

            // The target's speed modifier becomes the remaining slide speed minus the run speed.
            // With a run speed of 10 and a slide at 4, that is -6, and it reaches 0 when the slide
            // starts.
            float speedAddition = target.CurrentRunSpeedInSeconds;
            var mv = Vector3.zero;
            mv.y = additionalForce.y;
            mv.x = additionalForce.x;
            MoveCharacter(mv * Time.deltaTime);
            IsGrounded = charController.isGrounded;
            target.SetTemporarySpeedModifier(Mathf.Abs(additionalForce.x) - speedAddition);
            yield return null;
        }
        walkingAudioSource.Stop();
        walkingAudioSource.clip = walkAudio;

        yield return new WaitForSeconds(waitAfterEndBoost);
        acceleration = originalAcceleration;
        IsGrounded = true;
        forceForcesUpdate = false;
        SceneSingletonRequireExisting<IngameController>.Instance.gapFillController.DeactivateFillGaps();
        // The run stays paused after the bounce until something unpauses the target, e.g.
        // Resurrect.
        target.Paused = true;
    }

    public void RestoreOriginalOrientation()
    {
        transform.localScale = originalScale;
        transform.localRotation = originalOrientation;
    }

    public void ForceUnmount()
    {
        if (IsMounted)
        {
            // Unmounts with false passed to UnmountPlayer.
            Mount.UnmountPlayer(false);
        }
    }

    public override void Die(DamageSourceType reason, BattleEntity from = null)
    {
        // Stopping all coroutines also ends a running bounce or time-slow sequence before
        // IngameController is told of the death.
        VitalityStatus = EntityVitalityStatus.Dead;
        StopAllCoroutines();
        SceneSingletonRequireExisting<IngameController>.Instance.PlayerDied();
    }
    
    /// <summary>
    /// Being carried disables physics and stops every coroutine, including pending jumps. Release
    /// re-enables physics, restores orientation and enters the jumping state, so landing is handled
    /// as after a jump.
    /// </summary>
    public virtual void MakeCharacterCarried(bool carried)
    {
        if (carried)
        {
            if(walkingAudioSource != null)
            {
                walkingAudioSource.Stop();
            }
            EnablePhysics(false);
            CurrentState = CharacterState.Carried;
            StopAllCoroutines();
        }
        else
        {
            EnablePhysics(true);
            CurrentState = CharacterState.Jumping;
            RestoreOriginalOrientation();
        }
    }

    protected override void FixedUpdate()
    {
        // Forces update for a living, free, running player, and also during the death bounce
        // through forceForcesUpdate.
        bool checkForces = VitalityStatus == EntityVitalityStatus.Alive && CurrentState != CharacterState.Carried && runningHasStarted;
        if (checkForces || forceForcesUpdate)
        {
            UpdateForces(Time.fixedDeltaTime);
        }
    }

    protected override void Update()
    {
        // Movement and the death checks run only for a living, free player whose run has started.
        // While mounted, only the death check runs.
        bool abortAdditionals = VitalityStatus != EntityVitalityStatus.Alive || CurrentState == CharacterState.Carried || !runningHasStarted;
        if (abortAdditionals)
        {
            return;
        }
        
        if(IsMounted == false)
        {
            HandleMoving(Time.deltaTime);
            CheckCurrentState();
        }

        CheckPositionIfDead();
    }

    /// <summary>
    /// Landing refills jumps, or the mount's jumps while mounted.
    /// </summary>
    protected override void TouchedGround()
    {
        JumpsAvailable = MaxJumps;
    }

    protected override void MoveCharacter(Vector3 move)
    {
        if (IsMounted)
        {
            return;
        }
        base.MoveCharacter(move);
    }

    /// <summary>
    /// Horizontal force is the extra force plus a catch-up force toward the target, and it drops to
    /// zero while touching a wall.
    /// </summary>
    protected override float GetForceX()
    {
        float x = additionalForce.x + CalculateNeededForceToFollowTarget();
        if (IsTouchingWall)
            x = 0;
        return x;
    }

    protected override float GetForceY()
    {
        // Vertical speed comes from the rigidbody when physics is active, otherwise from
        // additionalForce.y.
        float y = additionalForce.y;
        if (!rb.isKinematic)
        {
            y =  rb.velocity.y;
        }
        return y;
    }

    protected float CalculateNeededForceToFollowTarget()
    {
        // Positive when the target is ahead of the player, so the smoothing force pulls the player
        // toward it.
        float dist = target.GetTargetPosition().x - transform.position.x;
        return UtilityFunctions.CalculateSmoothFollowForce(target.CurrentActualMoveSpeedInSeconds, dist, maxSpeedMultiplier, distanceToUseMaxSpeedMultiplier);
    }
    
    protected override void UpdateAdditionalForceY(float dt)
    {
        base.UpdateAdditionalForceY(dt);
        if (!rb.isKinematic)
        {
            if (IsGrounded)
            {
                 // When grounded, the vertical velocity is set to the larger of the current force
                 // and -gravity, which caps how fast the player is pushed down. In the air,
                 // gravity is applied as an acceleration each step.
                 rb.velocity = Mathf.Max(additionalForce.y, -gravity) * Vector3.up;
            }
            else
            {
                rb.AddForce(0f, -gravity, 0f, ForceMode.Acceleration);
            }
        }
        if (additionalForce.y < 0)
        {
            // Below y = -8, a falling player's vertical force and velocity are zeroed.
            if (transform.position.y < -8f)
            {
                additionalForce.y = 0;
                if (!rb.isKinematic)
                {
                    rb.velocity = Vector3.zero;
                }
            }
        }
        else
        {
            if (IsTouchingRoof && additionalForce.y > 0)
            {
                // Hitting a roof while moving up turns the upward force into a fixed downward one
                // at once.
                additionalForce.y = -downForceOnAboveHit;
                var velocity = rb.velocity;
                velocity.y = -downForceOnAboveHit;
                rb.velocity = velocity;
            }
        }
    }

    protected void CheckPositionIfDead()
    {
        // A player reserved for carrying is exempt, so a carrier can lift it off screen or over a
        // gap.
        if (VitalityStatus != EntityVitalityStatus.Alive || IsPlayerCharacterReservedForCarrying)
        {
            return;
        }

        if (transform.position.y <= killHeight)
        {
            StartDyingSequence(DamageSourceType.Gap, null);
            return;
        }

        // For example, with the target at x = 0 and the limit at 14, a player at x = 15 dies with
        // OutOfScreen.
        if (transform.position.x - target.GetTargetPosition().x > killDistanceXFromTarget)
        {
            StartDyingSequence(DamageSourceType.OutOfScreen, null);
            return;
        }
    }

    public override float GetGravity()
    {
        if (IsMounted)
        {
            return Mount.GetGravity();
        }
        return base.GetGravity();
    }
    public override void AddForce(Vector3 force, ForceMode mode = ForceMode.Impulse)
    {
        if (VitalityStatus != EntityVitalityStatus.Alive)
            return;

        if (IsMounted)
        {
            Mount.AddForce(force, mode);
            return;
        }

        // The new force is added into additionalForce, and the total is then passed to SetForce,
        // which replaces the rigidbody velocity with it.
        SetForce(additionalForce += new Vector2(force.x, force.y));
    }

    public override void SetForce(Vector3 force)
    {
        if (VitalityStatus != EntityVitalityStatus.Alive)
            return;

        if (IsMounted)
        {
            Mount.SetForce(force);
            return;
        }
        // The velocity is zeroed before the force is added as a velocity change, so the rigidbody
        // ends up with exactly this velocity.
        if (!rb.isKinematic)
        {
            rb.velocity = Vector3.zero;
            rb.AddForce(force, ForceMode.VelocityChange);
        }
        base.SetForce(force);
    }

    public override void Bounce(Vector3 force)
    {
        if (IsMounted)
        {
            Mount.Bounce(force);
            return;
        }

        base.Bounce(force);
        // A bounce counts as one jump, so one jump remains afterwards with the default of two.
        JumpsAvailable = MaxJumps - 1;
        StartCoroutine(PlayBounceSequence(secondJumpAnimation));
    }

    public override Vector3 GetForce()
    {
        if (IsMounted)
        {
            return Mount.GetForce();
        }
        return additionalForce;
    }

    public override void EnemyEntityEncountered(BattleEntity ent)
    {
        if(CurrentState == CharacterState.Carried || IsMounted || VitalityStatus != EntityVitalityStatus.Alive)
        {
            return;
        }

        ActiveBattleEntity entity = ent as ActiveBattleEntity;
        // Only building-type active entities trigger an attack; every other encounter is ignored.
        if(entity == null || entity.entityType != ActiveBattleEntity.EntityType.Building)
        {
            return;
        }
        StartCoroutine(Attack());
    }

    public float GetCharacterColliderRadius()
    {
        return charController.radius;
    }

    public Vector3 GetCharacterColliderRelativeCenter()
    {
        return charController.center;
    }

    public override IEnumerator Jump()
    {
        if (CurrentState == CharacterState.Carried)
            yield break;

        if (VitalityStatus != EntityVitalityStatus.Alive)
            yield break;

        if (IsMounted)
        {
            Mount.Jump();
            yield break;
        }

        if (JumpsAvailable <= 0)
        {
            yield break;
        }
        
        // Keeps the current horizontal force and sets the vertical force to jumpForce.
        SetForce(additionalForce.x * Vector3.right + Vector3.up * jumpForce);

        yield return StartCoroutine(base.Jump());

        // The jump is spent only after the base jump coroutine finishes.
        JumpsAvailable--;
        
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Holding input only matters while mounted, where it goes to the mount.
    /// </summary>
    public virtual void HoldingActionToggled(bool holding)
    {
        if (IsMounted)
        {
            Mount.HoldingActionToggled(holding);
        }
    }

    protected override void JumpedOnce()
    {
        base.JumpedOnce();
        Singleton<EventController>.Instance.EventOccurred(GameEvent.PlayerJumpedOnce);
    }

    protected override void JumpedTwice()
    {
        base.JumpedTwice();
        Singleton<EventController>.Instance.EventOccurred(GameEvent.PlayerJumpedTwice);
    }

    protected void OnTriggerEnter(Collider coll)
    {
        // Only fully dead players are excluded, so a zombie during the death bounce can still pick
        // up collectables.
        if (VitalityStatus == EntityVitalityStatus.Dead)
        {
            return;
        }
        Collectable collectable = coll.GetComponent<Collectable>();
        if (collectable != null)
        {
            collectable.Collect(this);
        }
    }
}

/*
 * Player-side companion that runs after a target transform (the player, after StartRunning),
 * ignores all damage and gets through terrain by itself. StartRunning does the wiring: it sets the
 * side, hooks the player's pre-death event, sets the target, starts a loop that pulls the
 * companion back when it gets too far out, and activates the optional CompanionAction. While the
 * companion is alive, started and not carried, each Update checks whether it must jump or be
 * lifted. Horizontal and vertical forces come from the action while it overrides movement, and
 * otherwise from a smooth follow of the target plus additionalForce. PauseLogic and ResumeLogic
 * switch both this component and the action.
 */
using System.Collections;
using UnityEngine;

public class RunningCompanion : RunningCharacter, IBoosterAttributeReceiver, ITogglableCompanionLogic
{
    public CompanionAction companionAction;
    public float horizontalOffsetFromHeroWhenRunning = 0f;
    public float horizontalOffsetFromHeroWhenCarried;

    /// <summary>
    /// Both attributes start at 1 and are also passed on to companionAction when one is set.
    /// </summary>
    protected float primaryAttribute = 1f;
    protected float secondaryAttribute = 1f;
    protected Transform target;

    /// <summary>
    /// If the companion's x is more than 80 beyond the target's, it is moved to 20 past the target.
    /// </summary>
    protected float distanceToTeleport = 80.0f;
    protected float distanceToTeleportTo = 20.0f;

    /// <summary>
    /// While the companion is below this y, CheckForAction keeps jumping or pushing it upward.
    /// </summary>
    protected float reJumpHeight = -4.5f;
    protected bool jumping = false;
    protected float upForce = 0.0f;
    protected bool allowBounce = false;

    protected bool logicActive = false;

    public void SetPrimaryAttribute(float attr)
    {
        primaryAttribute = attr;
        if (companionAction != null)
        {
            companionAction.SetPrimaryAttribute(attr);
        }
    }

    public void SetSecondaryAttribute(float attr)
    {
        secondaryAttribute = attr;
        if (companionAction != null)
        {
            companionAction.SetSecondaryAttribute(attr);
        }
    }

    public override bool IsTouchingRoof
    {
        get
        {
            return (charController.collisionFlags & CollisionFlags.Above) != 0;
        }
    }

    public override bool IsTouchingWall
    {
        get
        {
            return (charController.collisionFlags & CollisionFlags.Sides) != 0;
        }
    }

    public override void StartRunning()
    {
        base.StartRunning();

        sidedWith = BattleEntity.Side.Player;

        BoostablePlayerCharacter pc = SceneSingletonRequireExisting<IngameController>.Instance.Player;
        // Removing before adding keeps repeated StartRunning calls from registering PlayerDied
        // twice.
        pc.OnBeforeDeathListeners -= PlayerDied;
        pc.OnBeforeDeathListeners += PlayerDied;

        FollowTarget(pc.transform);

        StartCoroutine(this.CheckForLeftBehind());

        if (companionAction != null)
        {
            // The cleanup handler is set before Activate, so the action can call it from the
            // start.
            companionAction.AfterActionAnimationCleanupHandler = AfterActionAnimationCleanup;
            companionAction.Activate(this);
        }
    }

    public void FollowTarget(Transform t)
    {
        target = t;
    }

    public override bool TakeDamage(int dmg, BattleEntity from, DamageSourceType sourceType)
    {
        // Always reports no damage taken. StartDyingSequence is also empty, so PlayerDied has no
        // effect unless a subclass overrides it.
        return false;
    }

    public override void StartDyingSequence(DamageSourceType reason, BattleEntity from)
    {

    }

    protected virtual void AfterActionAnimationCleanup()
    {
        // Running restarts only when the companion is not mid-jump.
        if(CurrentState != CharacterState.Jumping)
            StartCoroutine(Run());
    }

    public override void Bounce(Vector3 force)
    {
        if (!allowBounce)
        {
            return;
        }
        base.Bounce(force);
    }

    protected void PlayerDied(BattleEntity entity, DamageSourceType reason, BattleEntity from)
    {
        StartDyingSequence(reason, from);
    }

    protected override void Update()
    {
        base.Update();

        if (VitalityStatus != VitalityStatusType.Alive || !runningHasStarted || CurrentState == CharacterState.Carried)
        {
            return;
        }
        CheckForAction();
    }

    protected virtual void CheckForAction()
    {
        // Airborne without having jumped and with no ground layer within 10 units below the
        // controller's center, meaning it walked off an edge, so it jumps.
        if (!IsGrounded && !jumping)
        {
            Vector3 center = transform.position + charController.center;
            if (!Physics.Raycast(center, Vector3.down, 10, 1 << LayerMask.NameToLayer("GroundLayer")))
            {
                StartCoroutine(Jump());
            }
        }

        if ((charController.collisionFlags & CollisionFlags.Sides) != 0 || transform.position.y < reJumpHeight)
        {
            // During a jump, the full jump force is applied again each frame, so the companion
            // keeps climbing along a wall or out of a low point.
            if (jumping)
            {
                additionalForce.y = jumpForce;
            }
            else
            {
                StartCoroutine(Jump());
            }
        }

        if (transform.position.y < minHeight)
        {
            var newpos = transform.position;
            newpos.y = minHeight;
            transform.position = newpos;
        }
    }

    protected override void MoveCharacter(Vector3 move)
    {
        // An upward move is added straight to the transform, horizontal part included, and the
        // base movement then gets a zero vector.
        if (move.y > 0)
        {
            transform.position += move;
            move = Vector3.zero;
        }
        base.MoveCharacter(move);
    }

    protected override float GetForceX()
    {
        if (target == null)
        {
            return 0.0f;
        }

        if (companionAction != null && companionAction.IsActionOverridingMovement)
        {
            return companionAction.GetForceX();
        }

        var player = SceneSingletonRequireExisting<IngameController>.Instance.Player;
        float offset = player.CurrentState == CharacterState.Carried ? horizontalOffsetFromHeroWhenCarried : horizontalOffsetFromHeroWhenRunning;
        // Example: target x 10, companion x 12, offset 0 gives dist -2. That value goes to the
        // follow function with the player's current move speed as the speed.
        float dist = target.position.x - transform.position.x + offset;
        float maxSpeed = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.CurrentActualMoveSpeedInSeconds;
        return UtilityFunctions.CalculateSmoothFollowForce(maxSpeed, dist, maxSpeedMultiplier, distanceToUseMaxSpeedMultiplier) + additionalForce.x;
    }

    protected override float GetForceY()
    {
        if (companionAction != null && companionAction.IsActionOverridingMovement)
        {
            return companionAction.GetForceY();
        }

        return additionalForce.y;
    }

    protected IEnumerator CheckForLeftBehind()
    {
        while (true)
        {
            // The loop runs until the object stops it and checks every 3 seconds. It assumes the
            // target is already set.
            if (target.transform.position.x - transform.position.x < -distanceToTeleport)
            {
                RelocateCompanionToHero();
            }

            yield return new WaitForSeconds(3.0f);
        }
    }

    protected virtual void RelocateCompanionToHero()
    {
        transform.position = target.transform.position + Vector3.right * distanceToTeleportTo;
    }

    protected override void TouchedGround()
    {
        base.TouchedGround();
        // Clearing the flag lets CheckForAction start a new jump.
        jumping = false;
    }

    public override IEnumerator Land()
    {
        yield return StartCoroutine(base.Land());
    }

    public override IEnumerator Jump()
    {
        // The flag is set before the base jump runs, so CheckForAction keeps pushing instead of
        // starting a second jump. Upward force is added only after the base jump finishes.
        jumping = true;
        yield return StartCoroutine(base.Jump());
        additionalForce.y = jumpForce;
    }

    public virtual void ResumeLogic()
    {
        enabled = true;
        logicActive = true;
        if (companionAction != null)
        {
            companionAction.Resume();
        }
    }

    public virtual void PauseLogic()
    {
        // The flag is cleared and the component disabled before the action pauses, which stops
        // Update and CheckForAction for the time being.
        logicActive = false;
        enabled = false;
        if (companionAction != null)
        {
            companionAction.Pause();
        }
    }
}

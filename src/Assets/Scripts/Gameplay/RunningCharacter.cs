/*
 * Abstract base for characters moved by a CharacterController. It combines a CharacterState
 * machine with an additional force vector. FixedUpdate decays that force: gravity acts on y and
 * acceleration damps x. Update calls HandleMoving and then CheckCurrentState, which reads the
 * ground flag that OnControllerColliderHit sets during a controller Move. The coroutines Run,
 * Jump, Land, Attack and PlayBounceSequence switch states and animations, and several of them
 * restart Run when they finish. StartRunning must be called first, because IsCommonLogicOverridden
 * keeps the shared logic off until running has started.
 */
using System.Collections;
using UnityEngine;
using System.Linq;

public abstract class RunningCharacter : FollowingCharacter {
	#region serializable fields
	// Enum representing the character's states
	public enum CharacterState {
		Idle,
		Carried,
		Running,
		Jumping,
		Bouncing,
		Landing,
		Attacking
	}
	
	// The force of the character's acceleration
	public float acceleration = 1;

	public float gravity = 50;
	public float jumpForce = 30;
	// If the character falls below this height, it will respawn
	public float minHeight = -8;
	#endregion

	#region serializable fields

    public AnimationClip walkAnimation,
			landingAnimation,
			firstJumpAnimation,
			secondJumpAnimation,
			attackAnimation;

		/// <summary>
		/// Port to audio engine
		/// </summary>
		public AudioClip walkAudio;
		public AudioClip[] firstJumpAudio, 
			secondJumpAudio, 
			landingAudio;
		public AudioClip attackAudio;

		public ParticleSystem[] doubleJumpParticles;
	#endregion

	#region protected fields
	/// <summary>
	/// Port to audio engine
	/// </summary>
	protected AudioSource walkingAudioSource;

	// The character's additional forces
	protected Vector2 additionalForce;
	protected CharacterController charController;
	protected bool charControllerHitGroundLastMove = false;
	#endregion


	#region public properties
	public CharacterState CurrentState { get; set; }
	public virtual bool IsGrounded { get; protected set; }
	#endregion

	#region public abstract properties

	public abstract bool IsTouchingWall { get; }
	public abstract bool IsTouchingRoof { get; }

    #endregion

    /// <summary>
    /// If the controller is missing, the method returns before base.StartRunning, so running never
    /// starts.
    /// </summary>
    public override void StartRunning() {
		charController = GetComponent <CharacterController>();
		if(charController == null) {
			Logger.Error("RunningCharacter requires CharacterController component!");
			return;
		}
		base.StartRunning();
		StartCoroutine(Run());
	}

	#region MonoBehaviour
	protected virtual void FixedUpdate() {
		if(IsCommonLogicOverridden()) {
			return;
		}
		UpdateForces(Time.fixedDeltaTime);
	}
	protected override void Update() {
		if(IsCommonLogicOverridden()) {
			return;
		}
		HandleMoving(Time.deltaTime);
		CheckCurrentState();
	}
	#endregion

	protected virtual void UpdateForces(float dt) {
		UpdateAdditionalForceY(dt);
		UpdateAdditionalForceX(dt);
	}

	protected virtual void UpdateAdditionalForceX(float dt) {
		// x decays toward zero by acceleration per second and never flips sign. For example, 3
		// becomes 2.98 with acceleration 1 and dt 0.02, while 0.01 is clamped to 0.
		if(!Mathf.Approximately(additionalForce.x, 0)) {
			float absForce = Mathf.Abs(additionalForce.x);
			absForce = Mathf.Max(0, absForce - acceleration * dt);
			additionalForce.x = Mathf.Sign(additionalForce.x) * absForce;
		}
	}

	protected override void MoveCharacter(Vector3 move) {
		// The flag is cleared before Move because CharacterController.Move raises
		// OnControllerColliderHit during the call, so only contacts from this move count.
		charControllerHitGroundLastMove = false;
		charController.Move(move);
		base.MoveCharacter(move);
	}

	protected virtual void UpdateAdditionalForceY(float dt) {
		if(IsGrounded) {
			// While grounded, downward force is capped at one step of gravity (with gravity 50 and
			// dt 0.02 the floor is -1), so it does not build up. Upward force such as a jump is
			// kept.
			additionalForce.y = Mathf.Max(additionalForce.y, -gravity * dt);
		}
		else {
			// In the air, gravity accumulates every physics step.
			additionalForce.y -= gravity * dt;
		}
	}

	protected virtual void OnControllerColliderHit(ControllerColliderHit hit) {
		if(hit.collider.gameObject.layer != LayerMask.NameToLayer("GroundLayer")) {
			return;
		}
		// The hit direction is measured from the controller's center, transformed into world
		// space.
		var bottomOfSelfWorld = transform.TransformPoint(charController.center);
		var hitPoint = hit.point;
		var hitDirection = hitPoint - bottomOfSelfWorld;
		// Only hits within 80 degrees of straight down count as ground, so walls and ceilings on
		// GroundLayer are ignored.
		var angle = Vector3.Angle(hitDirection, Vector3.down);
		if(angle > 80) {
			return;
		}
		
		charControllerHitGroundLastMove = true;

	}

	#region coroutines
	protected virtual IEnumerator Attack() {
		if(IsCommonLogicOverridden()) {
			yield break;
		}

		CurrentState = CharacterState.Attacking;
		PlayAnimation(attackAnimation.name, false, 0, 1, 0, 1);
		UtilityFunctions.OptionalPlayAudio(attackAudio);
		// The animation is polled every frame. The check below resumes running unless a jump
		// started in the meantime.
		while(AnimationTarget.IsPlaying(attackAnimation.name)) {
			yield return null;
		}
		// Check for overriding state
		if(IsCommonLogicOverridden()) {
			yield break;
		}

		if(CurrentState != CharacterState.Jumping) {
			StartCoroutine(Run());
		}
	}
	#endregion


	#region grounding
	protected void CheckCurrentState() {
		if(IsCommonLogicOverridden()) {
			return;
		}

		bool newIsGrouded = CalculateGrounding();
		bool isTouchingGround = false;
		// Check for change in grounding state
		if(newIsGrouded && !IsGrounded) {
			// Gaining ground takes effect immediately, while losing it is delayed below. On every
			// Update where the calculation says airborne but IsGrounded is still true, a new
			// delayed check starts.
			IsGrounded = true;
			TouchedGround();
			isTouchingGround = true;
		}
		// CheckGrounding clears IsGrounded only if two consecutive physics steps both report no
		// ground.
		if(!newIsGrouded && IsGrounded) {
			// Make grounding a bit more robust by letting the character
			// stay grounded on uneven surfaces
			StartCoroutine(CheckGrounding());
		}

		// Check for falling animation
		if(isTouchingGround) {
			// Only a jumping or bouncing character plays the landing sequence. Other states keep
			// their animation when touching ground.
			if(CurrentState == CharacterState.Jumping || CurrentState == CharacterState.Bouncing) {
				StartCoroutine(Land());
			}
		}
	}
	#endregion

	#region coroutines 2
	public virtual bool IsCommonLogicOverridden() {
		// Shared logic is suspended while the character is not alive, is carried, or has not
		// started running.
		return VitalityStatus != VitalityStatus.Alive || CurrentState == CharacterState.Carried || !runningHasStarted;
	}
	protected virtual void TouchedGround() {}

	protected virtual IEnumerator PlayBounceSequence(AnimationClip animationToPlay = null) {
		if(IsCommonLogicOverridden()) {
			yield break;
		}

		// When no clip is given, the first jump animation is used.
		animationToPlay = animationToPlay ?? firstJumpAnimation;
		if(animationToPlay != null) {
			AnimationTarget.Stop();

			PlayAnimation(animationToPlay.name, false, 0.3f);
		}
		// The state switches to Jumping only after two physics steps.
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		CurrentState = CharacterState.Jumping;
		yield return null;
	}

	public virtual IEnumerator Land() {
		// Unlike the other coroutines, this one checks only vitality, not the carried state or
		// whether running has started.
		if(VitalityStatus != VitalityStatus.Alive) {
			yield break;
		}
		CurrentState = CharacterState.Landing;
		UtilityFunctions.OptionalPlayAudio(landingAudio);
		if(landingAnimation != null) {
			AnimationTarget.Stop();

			PlayAnimation(landingAnimation.name, false, 0.3f);
			yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(AnimationTarget, 
				landingAnimation.name));
		}

		// Running resumes only if nothing changed the state while the landing animation played.
		if(CurrentState == CharacterState.Landing) {
			StartCoroutine(Run());
		}
	}

	public virtual IEnumerator Run() {
		if(IsCommonLogicOverridden()) {
			yield break;
		}
		CurrentState = CharacterState.Running;
		// The walk animation is not restarted if it is already playing, which avoids resetting its
		// cycle.
		if(!AnimationTarget.IsPlaying(walkAnimation.name)) {
			PlayAnimation(walkAnimation.name, true, 0.3f, 1, 0, 1.2f);
		}
		if(walkingAudioSource != null && !walkingAudioSource.isPlaying) {
			walkingAudioSource.Play();
		}
	}

	public virtual IEnumerator Jump() {
		if(IsCommonLogicOverridden()) {
			yield break;
		}
		// The jump counts as a second jump only when the state is already Jumping. Bouncing or
		// Landing count as a first jump.
		bool firstJump = CurrentState != CharacterState.Jumping;
		CurrentState = CharacterState.Jumping;
		if(walkingAudioSource != null) {
			walkingAudioSource.Stop();
		}

		if(firstJump) {
			JumpedOnce();
		}
		else {
			JumpedTwice();
		}
	}

	#endregion

	public virtual float GetGravity() {
		return gravity;
	}

	#region grounding
	protected IEnumerator CheckGrounding() {
		yield return new WaitForFixedUpdate();
		var newIsGrouded = CalculateGrounding();

		if(newIsGrouded) {
			yield break;
		}
		yield return new WaitForFixedUpdate();
		newIsGrouded = CalculateGrounding();
		
		if(newIsGrouded) {
			yield break;
		}
		IsGrounded = false;
	}
	protected virtual bool CalculateGrounding() {
		return charControllerHitGroundLastMove;
	}
	#endregion

	protected virtual void JumpedOnce() {
		UtilityFunctions.OptionalPlayAudio(firstJumpAudio);
		if(firstJumpAnimation != null) {
			PlayAnimation(firstJumpAnimation.name, false, 0.3f, 1, 0, 0.8f);
		}
	}

	protected virtual void JumpedTwice() {
		UtilityFunctions.OptionalPlayAudio(secondJumpAudio);
		if(secondJumpAnimation != null) {
			PlayAnimation(secondJumpAnimation.name, false, 0.3f);
		}

		foreach(var doubleJumpParticle in doubleJumpParticles) {
			doubleJumpParticle.Simulate(0.005f, true);
			doubleJumpParticle.Play(true);
		}
	}

	public override void AddForce(Vector3 force, ForceMode mode = ForceMode.Impulse) {
		if(VitalityStatus != VitalityStatus.Alive) {
			return;
		}
		// The force mode is ignored and z is dropped; the impulse simply adds to the stored x and
		// y.
		additionalForce += new Vector2(force.x, force.y);
	}

	public override void SetForce(Vector3 force) {
		if(VitalityStatus != VitalityStatus.Alive) {
			return;
		}
		// The conversion from Vector3 to Vector2 discards z.
		additionalForce = force;
	}

	public virtual void Bounce(Vector3 force) {
		if(CurrentState == CharacterState.Carried) {
			return;
		}
		// If we bounce, we ignore it if the character is falling, because it looks better

		var currentForce = GetForce();
		// Vertical motion is replaced rather than added to. For example, a character falling at
		// -10 that bounces with (0, 20) gets y = 20, not 10. If the character is not alive,
		// SetForce does nothing, but the state still becomes Bouncing.
		currentForce.y = 0;

		SetForce(currentForce + force);
		CurrentState = CharacterState.Bouncing;
	}

	public override Vector3 GetForce() {
		return additionalForce;
	}
}

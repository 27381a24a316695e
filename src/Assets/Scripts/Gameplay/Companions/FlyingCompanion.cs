/*
 * Drives an airborne companion that trails the player horizontally and bobs between a low and a
 * high height instead of using physics. Update sweeps a target height back and forth. GetForceX
 * and GetForceY turn the gap to the player and the gap to that height into follow forces, and
 * MoveCharacter adds the result straight to the transform. Outside forces are dropped and damage
 * is refused. An optional companionAction receives the boost attributes and is activated in
 * StartRunning. It can take over both forces while IsActionOverridingMovement is true, and it
 * calls back to restart the flying animation when its own animation ends.
 */
using UnityEngine;
using System.Collections;

public class FlyingCompanion : FollowingCharacter, IBoosterAttributeReceiver, ITogglableCompanionLogic {
	public CompanionAction companionAction;
	public AnimationClip flyingAnimation;
	public AudioClip flyingAudio;
	public float baseHeightTarget = 10f;
	public float baseHeightTargetVariance = 4f;
	public float heightTargetChangeRate = 1f;
	public float heightSpeed = 1f;
	public float horizontalOffsetFromHeroWhenRunning;
	public float horizontalOffsetFromHeroWhenCarried;
	
	/// <summary>
	/// Boost values are kept here for subclasses to read later; some subclasses forward them to
	/// their own actions inside StartRunning, so they need to be set before that call.
	/// </summary>
	protected float primaryAttribute = 1f;
	protected float secondaryAttribute = 1f;
	
	protected BoostablePlayerCharacter player;
	
	// Height pulsation
	protected float currentHeightPhase;
	/// <summary>
	/// Height that GetForceY steers toward. Update moves it each frame in the direction held by
	/// currentHeightPhase, +1 for up and -1 for down.
	/// </summary>
	protected float currentHeightTarget;
	protected bool logicActive = false;
		
	public void SetPrimaryAttribute(float attr) {
		this.primaryAttribute = attr;
		if (companionAction != null) {
			companionAction.SetPrimaryAttribute(attr);
		}
	}
	
	public void SetSecondaryAttribute(float attr) {
		this.secondaryAttribute = attr;
		if (companionAction != null) {
			companionAction.SetSecondaryAttribute(attr);
		}
	}
	
	public override void StartRunning ()
	{
		base.StartRunning ();
		StartCoroutine(Fly());
		
		// The target starts at a random point inside the band and always sweeps upward first. For
		// example, base 10 with variance 4 gives a start anywhere from 6 to 14.
		currentHeightTarget = baseHeightTarget + Random.Range(-baseHeightTargetVariance, baseHeightTargetVariance);
		currentHeightPhase = 1f;
		
		// Cached player reference; while it is null, GetForceX returns zero and horizontal
		// following stops.
		player = SceneSingletonRequireExisting<IngameController>.Instance.Player;
		
		if (companionAction != null) {
			// The hook is set before Activate, so the action can restart Fly once its own
			// animation is done.
			companionAction.AfterActionAnimationCleanupHandler = AfterActionAnimationCleanup;
			companionAction.Activate(this);
		}
	}
	
	public override bool TakeDamage (int dmg, BattleEntity from, BattleEntity.DamageSourceType sourceType)
	{
		// This companion cannot be damaged
		return false;
	}
	
	protected virtual void AfterActionAnimationCleanup() {
		StartCoroutine(Fly());
	}
	
	protected override void Update ()
	{
		base.Update ();
		
		// The target moves by heightTargetChangeRate units per second. With base 10, variance 4
		// and rate 1, it rises to 14, is clamped there and turns, then falls to 6 and turns again,
		// taking 8 seconds per leg.
		currentHeightTarget += currentHeightPhase * heightTargetChangeRate * Time.deltaTime;
		
		if (Mathf.Abs(currentHeightTarget - baseHeightTarget) >= baseHeightTargetVariance) {
			currentHeightTarget = Mathf.Clamp(currentHeightTarget, baseHeightTarget - baseHeightTargetVariance, baseHeightTarget + baseHeightTargetVariance);
			currentHeightPhase = -currentHeightPhase;
		}
	}
	
	protected virtual IEnumerator Fly() {
		if (flyingAnimation == null) {
			yield break;
		}
		PlayAnimation(flyingAnimation.name, true);
		yield break;
	}
	
	protected override void MoveCharacter(Vector3 move) {
		// The move is added directly to the transform before the base call runs.
		transform.position += move;
		
		base.MoveCharacter(move);
	}
	
	/**
	 * If doing any special action, this logic can be overruled by the action
	 * to have movement attached to it (see Gap Save) 
	 */ 
	protected override float GetForceX() {
		if (companionAction != null && companionAction.IsActionOverridingMovement) {
			return companionAction.GetForceX();
		}
		
		// Somehow the player is not loaded. UFOs probably, so don't move the companion down.
		if (player == null) {
			return 0f;
		}
		
		// A different offset is used while the player is in the Carried state. diffX is the signed
		// gap to the player's x plus that offset, so a positive offset aims the companion ahead of
		// the player.
		float currentHorizontalOffset = 
			SceneSingletonRequireExisting<IngameController>.Instance.Player.CurrentState == RunningCharacter.CharacterState.Carried ?
			horizontalOffsetFromHeroWhenCarried :
			horizontalOffsetFromHeroWhenRunning;
	
		float diffX = player.transform.position.x - transform.position.x + currentHorizontalOffset;
		float playerMaxSpeed = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.CurrentActualMoveSpeedInSeconds;
		
		// The player's current actual move speed is passed as the base speed for the smooth follow
		// force.
		return UtilityFunctions.CalculateSmoothFollowForce(playerMaxSpeed, diffX, maxSpeedMultiplier, distanceToUseMaxSpeedMultiplier);
	}
	
	protected override float GetForceY() {
		if (companionAction != null && companionAction.IsActionOverridingMovement) {
			return companionAction.GetForceY();
		}
			
		float diffY = currentHeightTarget - transform.position.y;
		
		// Vertical following uses heightSpeed with a fixed 1.5 multiplier and the height variance
		// as its distance, so it does not depend on player speed.
		return UtilityFunctions.CalculateSmoothFollowForce(heightSpeed, diffY, 1.5f, baseHeightTargetVariance);
	}
	
	public override void AddForce (Vector3 force, ForceMode mode = ForceMode.Impulse)
	{
		// No force for floaty things
	}
	
	public override void SetForce (Vector3 force)
	{
		// No force for floaty things
	}
	
	public override Vector3 GetForce() {
		return Vector3.zero;
	}
	
	/// <summary>
	/// Re-enables Update and reruns StartRunning, which restarts Fly, rolls a new random height
	/// target and activates companionAction again.
	/// </summary>
	public virtual void ResumeLogic() {
		enabled = true;
		logicActive = true;
		StartRunning();
	}
	
	/// <summary>
	/// Disabling the component halts Update, so the height sweep freezes until ResumeLogic is
	/// called.
	/// </summary>
	public virtual void PauseLogic() {
		logicActive = false;
		enabled = false;
	}
}

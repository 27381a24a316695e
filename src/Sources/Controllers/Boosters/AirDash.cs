/*
 * Gives the player a dash when they try to jump with no regular jumps left, once the ground has
 * recharged it. The player's jump-attempt event starts the Dash coroutine, which runs three steps
 * in order. First it attaches the follower and makes the player invincible. Then it holds the
 * player's height while raising run speed. Last it detaches the follower and scales it back. The
 * available flag allows one dash per landing, and the dashing flag blocks overlapping dashes and
 * tells Deactivate to restore input.
 */
using System.Collections;
using UnityEngine;

/*
 * This class defines a booster that has the player character 
 * dash in the air when the player jumps once in the air.
 * The dash keeps the player's height and adds run speed
 * for a time that gets shorter with a higher primary attribute.
 */
public class AirDash : FollowPlayerBooster {

	public AnimationClip heroAnimation;
	public ParticleSystem[] dashParticles;
	public AudioClip airDashAudioEffect;

	public float speedMultiplier = 2;
	public float scaleOnActivation = 2;
	public float scaleBackToNormalTime = 2;
	public Vector3 offsetOnActivation = Vector3.zero;

	protected bool available;
	protected bool dashing;
	protected float originalScale = 1.0f;
	protected float addedSpeed;

    public override void Activate()
    {
        base.Activate();
		// Removing first keeps a repeated Activate from subscribing the handler twice.
		player.OnJumpAttemptListeners -= PlayerTriedToJump;
		player.OnJumpAttemptListeners += PlayerTriedToJump;
		// Saved so DetachFromPlayer can restore the follower's scale after AttachOnPlayer enlarges
		// it.
		originalScale = follower.transform.localScale.x;
		available = true;
    }

    public override void Deactivate()
    {
		if (player == null)
			return;
		player.OnJumpAttemptListeners -= PlayerTriedToJump;
		// Dash disabled input, so it is handed back if deactivation comes mid-dash.
		if (dashing)
			player.PlayerInputDisabled = false;
        base.Deactivate();
    }
	
	void Update ()
	{
		if (player == null || !isActive)
			return;
		if (player.IsGrounded)
		{
			// Recharges the dash on every frame the player stands on the ground.
			PlayerLanded();
		}
	}

	protected void PlayerLanded()
	{
		available = true;
	}

	protected void PlayerTriedToJump(BoostablePlayerCharacter cha)
	{
		// A dash only starts when no regular jumps remain; while any are left, the attempt is
		// ignored here.
		if (!available || dashing || 
		    cha.CurrentState == RunningCharacter.CharacterState.Carried ||
			cha.IsPlayerCharacterReservedForCarrying || 
			cha.VitalityStatus != RunningCharacter.VitalityStates.Alive || 
			cha.JumpsAvailable > 0)
			return;
		available = false;
		StartCoroutine(Dash());
	}

	protected IEnumerator Dash()
	{
		dashing = true;

		player.PlayerInputDisabled = true;
		yield return StartCoroutine(AttachOnPlayer());
		yield return StartCoroutine(DoDash());
		yield return StartCoroutine(DetachFromPlayer());
		player.PlayerInputDisabled = false;
		dashing = false;
	}

	protected IEnumerator AttachOnPlayer()
	{
		follower.Disabled = true;
		follower.transform.position = transform.position + offsetOnActivation;
		follower.transform.localScale = new Vector3(scaleOnActivation, scaleOnActivation, scaleOnActivation);
		player.Invincible = true;
		
		player.PlayAnimation(heroAnimation.name, true, 0.3f, 1f, 0f);
			
		yield break;
	}

	protected IEnumerator DoDash()
	{
		UtilityFunctions.OptionalPlayParticles(dashParticles);
		UtilityFunctions.OptionalPlayAudio(airDashAudioEffect);

		var playerTarget = IngameController.Instance.playerTarget;
		var dashing = true;
		// t climbs by this amount per second until it reaches 1, so the dash lasts about
		// currentPrimaryAttribute seconds: at 2, t rises 0.5 per second and ends after 2 seconds.
		var addition = 1.0f/currentPrimaryAttribute;
		var t = 0.0f;
		// With speedMultiplier 2 and run speed 10 this adds 10, doubling the speed; the same
		// amount is subtracted after the loop.
		addedSpeed = playerTarget.CurrentRunSpeedInSeconds * (speedMultiplier - 1.0f);
		playerTarget.AddTemporarySpeedModifier(addedSpeed);
		while(dashing && !player.IsPlayerCharacterReservedForCarrying && player.CurrentState != RunningCharacter.CharacterState.Carried && player)
		{
			if (t>= 1.0f)
			{
				t = 1.0f;
				dashing = false;
			}

			// Touching a wall ends the loop without waiting another frame.
			if (player.IsTouchingWall)
			{
				dashing = false;
			}
			else
			{
				var force = player.GetForce();
				//y set zero to make the players head stay the same height
				force.y = 0;
				player.SetForce(force);
				follower.transform.position = transform.position + offsetOnActivation;
				t += Time.deltaTime * addition;
				yield return null;
			}
		}

		playerTarget.AddTemporarySpeedModifier(-addedSpeed);
		UtilityFunctions.OptionalStopParticles(dashParticles);
	}

	protected IEnumerator DetachFromPlayer()
	{
		follower.Disabled = false;
		player.Invincible = false;
		// Leaves the player one jump short of full after the dash.
		player.JumpsAvailable = player.MaxJumps - 1;
		yield return StartCoroutine(UtilityFunctions.ScaleTo(follower.transform, follower.transform.localScale, 
			new Vector3(originalScale, originalScale, originalScale), (1.0f/scaleBackToNormalTime)));
	}

}

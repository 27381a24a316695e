/*
 * Carries the player character through the air as a reference-counted effect. Activate increments
 * a counter; the first activation starts CarrierRoutine and turns on attraction of attractable
 * resources, and Deactivate decrements the counter. CarrierRoutine waits until no other carrier
 * holds the player, flies the carrier to the player and parents the player under carrierNode. It
 * then runs Carry while the counter stays positive. Afterwards it releases and bounces the player,
 * destroys enemies near the landing point, and waits for FlyAway to set fliedAway before clearing
 * invincibility and the reservation flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Carrier : MonoBehaviour
{
	public GameObject visualsParent;
	public GameObject carrierNode;
	public AnimationClip playerCarryAnimation;
	public AudioClip carryingAudio;

	public Vector3 startingOffset = new Vector3 (10.0f, 0.0f, 10.0f);
	public Vector3 endingOffset = new Vector3 (-50.0f, 0.0f, 40f);
	public Vector3 bounceFromCarrierForce = new Vector3 (0.0f, 0.1f, 0.0f);
	public float arrivalTime = 1.0f;
	public float departTime = 0.2f;
	public float flightAcceleration = 1.0f;
	public float height = 20.0f;
	public float carrySpeed = 2.0f;
	public float landingAreaDamageRadius = 20.0f;
	public Vector3 landingAreaDamageOffset = new Vector3 (-20.0f, -3.0f, 0.0f);

	/// <summary>
	/// Count of outstanding activations; Carry keeps going only while this is above zero.
	/// </summary>
	protected int carrying = 0;
	protected Transform oldParent;
	protected AudioSource carryingAudioSource;
	protected bool fliedAway;
	protected float extraPlayerPowerupDuration = 0.5f;

	public bool AllowPlayerBeingDead { get; set; }

	public bool IsBeingActive { get; private set; }

	public bool IsCarrying {
		get {
			return carrying > 0;
		}
	}

	public virtual void Activate ()
	{
		carrying++;

		// Only the first activation starts the routine, so the carry lasts until every Activate
		// has been matched by a Deactivate.
		if (carrying == 1) {
			StartCoroutine (CarrierRoutine (SceneSingletonRequireExisting<IngameController>.Instance.Player));

			var attractCollectable = GetComponent<AttractCollectable> ();
			if (attractCollectable == null) {
				return;
			}

			attractCollectable.CollectableFilter = (collectable) => {
				var resource = collectable as CollectableResource;
				return resource != null && resource.attractable;
			};

			attractCollectable.Attract = true;
			StartCoroutine (attractCollectable.CollectLoop ());
		}
	}

	public virtual void Deactivate (bool forceDeactivate = false)
	{
		// A forced deactivation zeroes the count but leaves attraction on; Carry sees zero on its
		// next frame and ends.
		if (forceDeactivate) {
			carrying = 0;
			return;
		}

		// The clamp keeps extra Deactivate calls from pushing the count negative: 1 goes to 0, and
		// 0 stays 0.
		carrying = Mathf.Max (0, carrying - 1);

		if (carrying <= 0) {
			var attractCollectable = GetComponent<AttractCollectable> ();
			if (attractCollectable == null) {
				return;
			}

			attractCollectable.Attract = false;
		}
	}

	protected IEnumerator CarrierRoutine (PlayerCharacter cha)
	{
		if (cha.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive && !AllowPlayerBeingDead) {
			yield break;
		}

		// Waits while another carrier has the player reserved or still has the player in the
		// Carried state.
		while (cha.IsPlayerCharacterReservedForCarrying || cha.CurrentState == RunningCharacter.CharacterState.Carried) {
			yield return null;
		}

		// A deactivation during the wait cancels the carry before anything is shown.
		if (carrying <= 0) {
			yield break;
		}

		cha.IsPlayerCharacterReservedForCarrying = true;

		cha.ForceUnmount ();
		IsBeingActive = true;
		transform.localPosition = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.transform.localPosition + startingOffset;

		if (carryingAudio != null) {
			carryingAudioSource = AudioManager.PlayLooping (carryingAudio, false);
		}

		visualsParent.SetActive (true);

		// Vitality is checked again after the wait because the player may have died meanwhile; the
		// reservation, audio and visuals are undone before exiting.
		if (cha.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive && !AllowPlayerBeingDead) {
			cha.IsPlayerCharacterReservedForCarrying = false;
			if (carryingAudioSource != null) {
				carryingAudioSource.Stop ();
				carryingAudioSource = null;
			}
			visualsParent.SetActive (false);
			IsBeingActive = false;
			yield break;
		}
		
		// The player stays invincible through the approach, the carry and the fly-away.
		cha.Invincible = true;
		yield return StartCoroutine (FlyCarrierToTarget (cha.transform, arrivalTime));

		cha.MakeCharacterCarried (true);
		MakeCarrierParent (cha);
		cha.GetComponent<Animation> ().Play (playerCarryAnimation.name);

		yield return StartCoroutine (Carry ());

		RemoveCarrierFromParent (cha);
		cha.MakeCharacterCarried (false);
		DestroyObjectsOnLandArea (cha);
		cha.Bounce (bounceFromCarrierForce);

		SceneSingletonRequireExisting<IngameController>.Instance.gapFillController.ActivateFillGaps ();

		fliedAway = false;
		StartCoroutine (FlyAway ());

		while (!fliedAway) {
			yield return null;
		}

		cha.Invincible = false;
		SceneSingletonRequireExisting<IngameController>.Instance.gapFillController.DeactivateFillGaps ();

		cha.IsPlayerCharacterReservedForCarrying = false;

		visualsParent.SetActive (false);
		IsBeingActive = false;
	}

	protected IEnumerator FlyAway ()
	{
		var start = transform.localPosition;
		var destination = start + endingOffset;
		var t = 0.0f;
		var add = 1f / departTime;

		// t advances by deltaTime divided by departTime, so with a departTime of 0.2 the move
		// takes about 0.2 seconds.
		while (t <= 1.0f) {
			transform.localPosition = start * (1.0f - t) + destination * t;
			t += Time.deltaTime * add;
			yield return new WaitForEndOfFrame ();
		}

		if (carryingAudioSource != null) {
			carryingAudioSource.Stop ();
			carryingAudioSource = null;
		}

		fliedAway = true;
	}

	protected IEnumerator FlyCarrierToTarget (Transform target, float time)
	{
		var originalPosition = transform.localPosition;
		var t = 0.0f;
		// The step size comes from the arrivalTime field, not from the time argument.
		var addition = 1.0f / arrivalTime;

		while (t <= 1.0f) {
			transform.localPosition = originalPosition * (1.0f - t) + target.localPosition * t;
			t += Time.deltaTime * addition;
			yield return null;
		}

		// Snaps to the target's world position because the loop interpolates local positions and
		// can stop short of t = 1.
		transform.position = target.position;
	}

	protected IEnumerator Carry ()
	{
		var playerTarget = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget;
		// Starts from the player's current run speed and accelerates toward carrySpeed by
		// flightAcceleration per second.
		var currentSpeed = playerTarget.CurrentRunSpeedInSeconds;

		while (carrying > 0) {
			if (currentSpeed < carrySpeed) {
				currentSpeed = Mathf.Min (currentSpeed + (flightAcceleration * Time.deltaTime), carrySpeed);
			}

			var currentRunSpeed = playerTarget.CurrentRunSpeedInSeconds;
			// The modifier is the difference between the two speeds, so the effective run speed
			// equals currentSpeed; it is reset to zero once the loop ends.
			playerTarget.SetTemporarySpeedModifier (currentSpeed - currentRunSpeed);

			var pos = transform.position;
			pos.x += CalculateMoveX (playerTarget) * Time.deltaTime;
			// Climbs at currentSpeed per second, capped at height.
			pos.y = Mathf.Min (height, pos.y + (currentSpeed * Time.deltaTime));
			transform.position = pos;
			yield return null;
		}

		playerTarget.SetTemporarySpeedModifier (0.0f);
	}

	/// <summary>
	/// Starts from the negated actual move speed, then scales it by the horizontal gap between the
	/// target and the carrier, clamped to ±100 and mapped to -1..1 with its sign flipped. With a
	/// speed of 5 and a gap of 50, the scale is -0.5, giving -5 + 2.75 = -2.25; with a gap of 0 the
	/// result is -5.
	/// </summary>
	protected float CalculateMoveX (PlayerTarget target)
	{
		float result = -target.CurrentActualMoveSpeedInSeconds;

		float addDelta = target.GetTargetPosition ().x - transform.position.x;
		float max = 100.0f;
		float scale = -Mathf.Clamp (addDelta, -max, max) / Mathf.Abs (max);
		result += result * 1.1f * scale;

		return result;
	}

	protected void MakeCarrierParent (PlayerCharacter cha)
	{
		// The previous parent is saved for RemoveCarrierFromParent, and the zero local position
		// snaps the player onto carrierNode.
		oldParent = cha.transform.parent;
		cha.transform.parent = carrierNode.transform;
		cha.transform.localPosition = Vector3.zero;
	}

	protected void RemoveCarrierFromParent (PlayerCharacter cha)
	{
		cha.transform.parent = oldParent;
	}

	protected void DestroyObjectsOnLandArea (PlayerCharacter cha)
	{
		UtilityFunctions.DestroyEnemiesAroundArea (cha, transform.position + landingAreaDamageOffset, landingAreaDamageRadius);
	}

	protected void OnDestroy ()
	{
		if (carryingAudioSource != null) {
			carryingAudioSource.Stop ();
			carryingAudioSource = null;
		}
	}

	/// <summary>
	/// Draws the same sphere that DestroyObjectsOnLandArea uses.
	/// </summary>
	private void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere (transform.position + landingAreaDamageOffset, landingAreaDamageRadius);
	}
}

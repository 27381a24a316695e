/*
 * Base for characters that move in the x-y plane at a fixed depth, but only after StartRunning is
 * called and only while alive. Subclasses supply per-second forces through GetForceX and GetForceY
 * and apply them in MoveCharacter. The base forces are zero, so this class alone never moves.
 */
using UnityEngine;

public abstract class FollowingCharacter : BattleEntity
{
	public float distanceToUseMaxSpeedMultiplier = 5f;
	public float maxSpeedMultiplier = 1.6f;

	protected bool runningHasStarted;
	protected float forceDepth;
	protected Transform followTarget;

	public virtual void StartRunning ()
	{
		WakeUp ();
		forceDepth = transform.localPosition.z;
		runningHasStarted = true;
	}

	protected virtual void Update ()
	{
		if (VitalityStatus != EntityVitalityStatus.Alive || !runningHasStarted) {
			return;
		}

		HandleMoving (Time.deltaTime);
	}

	protected virtual void HandleMoving (float deltaTime)
	{
		var move = Vector3.zero;
		move.x = GetForceX ();
		move.y = GetForceY ();

		if (move == Vector3.zero) {
			return;
		}
        
		MoveCharacter (move * deltaTime);
	}

	protected virtual void MoveCharacter (Vector3 move)
	{
		// Only pins local z to the depth captured in StartRunning; applying the move vector is
		// left to overrides.
		var pos = transform.localPosition;
		pos.z = forceDepth;
		transform.localPosition = pos;
	}

	protected virtual float GetForceX ()
	{
		return 0.0f;
	}

	protected virtual float GetForceY ()
	{
		return 0.0f;
	}

	protected Vector3 GetTargetPosition ()
	{
		return followTarget.position;
	}

	public virtual void DisableParticleSystem ()
	{
		var particles = GetComponentsInChildren<ParticleSystem> ();

		foreach (var particle in particles) {
			particle.Stop ();
		}
	}
}

/*
 * Base for every fighting entity in a run. Damage lowers Health until it reaches zero.
 * StartDyingSequence then marks the entity Zombie, runs the before-death listeners and starts
 * DyingSequence. That sequence plays effects, hides visuals, waits dyingDuration and calls Die.
 * Die marks the entity Dead, runs the death listeners and despawns it. Respawn and WakeUp bring it
 * back to Alive.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Anything that takes part in the fighting of a run: the hero, companions, enemies, weapons.
/// It has a side, health, a damage value, and a life cycle of alive -> dying (zombie) -> dead.
/// </summary>
public class BattleEntity : Respawnable
{
	public enum DamageSourceType
	{
		Unknown,
		EnemyDefault,
		EnemyPower,
		EnemyProjectile,
		EnemyStatic,
		Gap,
		OutOfScreen
	}

	public enum Side
	{
		Enemy,
		Player
	}

	/// <summary>
	/// The from argument is null when no killing entity is known.
	/// </summary>
	public delegate void EntityDeath (BattleEntity entity, DamageSourceType reason, BattleEntity from);

	/// <summary>
	/// Called when the entity starts dying.
	/// </summary>
	public event EntityDeath OnBeforeDeathListeners;

	/// <summary>
	/// Called when the entity is dead.
	/// </summary>
	public event EntityDeath OnDeathListeners;

	public Side sidedWith = Side.Enemy;
	public int damage = 1;
	/// <summary>
	/// This is read only in Awake to set MaxHealth, so changing it afterwards does not change the
	/// health a respawn restores.
	/// </summary>
	public int hitPoints = 1;

	public Animation animationTarget;
	public AnimationClip dyingAnimation;
	public AudioClip dyingAudio;
	public ParticleSystem dyingParticles;
	public GameObject hideVisuals;
	/// <summary>
	/// When this is zero or less, DyingSequence has nothing to wait for, so Die runs at once inside
	/// StartDyingSequence.
	/// </summary>
	public float dyingDuration = 0.5f;

	public VitalityStatus VitalityStatus { get; protected set; }
	public int Health { get; protected set; }
	public int MaxHealth { get; protected set; }
	public bool IsDisarmed { get; set; }
	public bool ActAsPlayer { get; set; }

	public Animation AnimationTarget
	{
		get
		{
			// The first Animation found on this object or its children is cached. If none is
			// found, the search repeats on every access.
			if (animationTarget == null) {
				animationTarget = GetComponentInChildren<Animation> ();
			}
			return animationTarget;
		}
	}

	/// <summary>
	/// Bounds of the visible meshes, in the local space of the entity.
	/// </summary>
	public Bounds VisualBounds
	{
		get
		{
			MeshRenderer[] renderersUsed;
			return gameObject.CalculateLocalBoundsFromChildren (out renderersUsed);
		}
	}

	protected virtual void Awake ()
	{
		MaxHealth = hitPoints;
		Health = MaxHealth;
		VitalityStatus = VitalityStatus.Alive;
	}

	public override void Respawn ()
	{
		base.Respawn ();

		// Respawn undoes a death: Alive again, full health, armed again, and the visuals hidden by
		// DyingSequence are shown. The controller is only told if one exists in the scene.
		VitalityStatus = VitalityStatus.Alive;
		Health = MaxHealth;
		IsDisarmed = false;
		ShowVisuals (true);

		if (SceneSingletonRequireExisting<IngameController>.DoesInstanceExist) {
			SceneSingletonRequireExisting<IngameController>.Instance.BattleEntityRespawned (this);
		}
	}

	/// <summary>
	/// Makes the entity active in the run.
	/// </summary>
	public virtual void WakeUp ()
	{
		VitalityStatus = VitalityStatus.Alive;
		// Partial health is kept; it is only refilled when it is zero or below.
		if (Health <= 0) {
			Health = MaxHealth;
		}
	}

	public bool OnSameSide (Side side)
	{
		return sidedWith == side;
	}

	/// <summary>
	/// Returns true if the damage killed the entity.
	/// </summary>
	public virtual bool TakeDamage (int dmg, BattleEntity from, DamageSourceType sourceType)
	{
		// Zombie or dead entities ignore hits, and damage of zero or less does nothing, so it can
		// never heal.
		if (VitalityStatus != VitalityStatus.Alive || dmg <= 0) {
			return false;
		}

		Health -= dmg;
		if (Health > 0) {
			return false;
		}

		// Health is clamped: 1 health hit for 3 gives -2, which is stored as 0. Only the hit that
		// kills returns true.
		Health = 0;
		StartDyingSequence (sourceType, from);
		return true;
	}

	/// <summary>
	/// Called when this entity meets an entity of the other side.
	/// Attacking entities override this; by default meeting an enemy does nothing.
	/// </summary>
	public virtual void EnemyEntityEncountered (BattleEntity ent)
	{
	}

	public virtual void StartDyingSequence (DamageSourceType reason = DamageSourceType.Unknown, BattleEntity from = null)
	{
		// The guard lets the dying sequence start once. The status is set before the listeners
		// run, so damage dealt from inside a listener is ignored.
		if (VitalityStatus != VitalityStatus.Alive) {
			return;
		}

		VitalityStatus = VitalityStatus.Zombie;

		if (OnBeforeDeathListeners != null) {
			OnBeforeDeathListeners (this, reason, from);
		}

		StartCoroutine (DyingSequence (reason, from));
	}

	protected virtual IEnumerator DyingSequence (DamageSourceType reason, BattleEntity from)
	{
		UtilityFunctions.OptionalPlayAudio (dyingAudio);

		if (dyingAnimation != null && AnimationTarget != null) {
			PlayAnimation (dyingAnimation.name, false, 0.1f);
		}

		if (dyingParticles != null) {
			dyingParticles.Play ();
		}

		// The visuals are hidden right away, while the audio, animation and particles started
		// above go on.
		ShowVisuals (false);

		if (dyingDuration > 0.0f) {
			yield return new WaitForSeconds (dyingDuration);
		}

		Die (reason, from);
	}

	public virtual void Die (DamageSourceType reason, BattleEntity from = null)
	{
		// Die may also be called directly on a living entity. In that case it skips the Zombie
		// stage and the before-death listeners. The guard stops the later call from DyingSequence
		// from repeating the death.
		if (VitalityStatus == VitalityStatus.Dead) {
			return;
		}

		VitalityStatus = VitalityStatus.Dead;

		if (OnDeathListeners != null) {
			OnDeathListeners (this, reason, from);
		}

		Despawned ();
	}

	public void ShowVisuals (bool show)
	{
		if (hideVisuals != null) {
			hideVisuals.SetActive (show);
		}
	}

	public void PlayAnimation (string animationName, bool loop, float fadeTime = 0.3f, float weight = 1.0f, float normalizedStartTime = 0.0f, float speed = 1.0f)
	{
		var anim = AnimationTarget;
		if (anim == null || string.IsNullOrEmpty (animationName)) {
			return;
		}

		// A clip name that is not on the Animation logs an error and plays nothing.
		AnimationState state = anim [animationName];
		if (state == null) {
			Logger.Error ("No animation " + animationName + " on " + name);
			return;
		}

		state.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
		state.weight = weight;
		state.speed = speed;
		state.normalizedTime = normalizedStartTime;

		// A positive fade time blends in from whatever is playing. Otherwise every clip is stopped
		// and this one starts at once.
		if (fadeTime > 0.0f) {
			anim.CrossFade (animationName, fadeTime);
		} else {
			anim.Stop ();
			anim.Play (animationName);
		}
	}

	public virtual void AddForce (Vector3 force, ForceMode mode = ForceMode.Impulse)
	{
		var body = GetComponent<Rigidbody> ();
		// Forces are ignored without a Rigidbody or when it is kinematic. GetForce still reports
		// the velocity of a kinematic body.
		if (body != null && !body.isKinematic) {
			body.AddForce (force, mode);
		}
	}

	public virtual void SetForce (Vector3 force)
	{
		var body = GetComponent<Rigidbody> ();
		if (body != null && !body.isKinematic) {
			body.velocity = force;
		}
	}

	public virtual Vector3 GetForce ()
	{
		var body = GetComponent<Rigidbody> ();
		return body != null ? body.velocity : Vector3.zero;
	}

	protected virtual void OnDrawGizmos ()
	{
		var bounds = VisualBounds;
		// Player-side entities draw green and all others red. The box is centred at the position
		// offset by the local bounds centre.
		Gizmos.color = sidedWith == Side.Player ? Color.green : Color.red;
		Gizmos.DrawWireCube (transform.position + bounds.center, bounds.size);
	}

	// The same vitality values under the names the game scripts use for them.

	public static class EntityVitalityStatus
	{
		/// <summary>
		/// Each of these nested classes only gives other names for the same VitalityStatus values,
		/// so comparing against either name gives the same result.
		/// </summary>
		public const global::VitalityStatus Alive = global::VitalityStatus.Alive;
		public const global::VitalityStatus Zombie = global::VitalityStatus.Zombie;
		public const global::VitalityStatus Dead = global::VitalityStatus.Dead;
	}

	public static class VitalityStatusType
	{
		public const global::VitalityStatus Alive = global::VitalityStatus.Alive;
	}

	public static class VitalityStates
	{
		public const global::VitalityStatus Alive = global::VitalityStatus.Alive;
	}

	public static class VitalityCase
	{
		public const global::VitalityStatus Alive = global::VitalityStatus.Alive;
	}

	public static class Vitality
	{
		public const global::VitalityStatus Alive = global::VitalityStatus.Alive;
	}

	public static class DyingStatus
	{
		public const global::VitalityStatus Intact = global::VitalityStatus.Alive;
	}
}

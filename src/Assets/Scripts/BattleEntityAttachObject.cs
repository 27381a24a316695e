/*
 * Attaches a visual object to a battle entity, then scales and places it from the entity's visual
 * bounds. Attach stores the entity, hooks its before-death and despawn events, and fits the
 * object. On death it plays the configured particles and hides a child object. On despawn it
 * unhooks, detaches and returns itself to ObjectPool, ready for the next Attach.
 */
using UnityEngine;

public class BattleEntityAttachObject : MonoBehaviour
{
	public ParticleSystem[] battleEntityDiedParticles;
	public GameObject battleEntityDiedHideParent;
	public Vector3 attachOffsetWorld = Vector3.zero;
	protected BattleEntity attachedBattleEntity;
	/// <summary>
	/// Reference box for this object's own size; each axis of the entity's visual size is divided
	/// by it to get the scale.
	/// </summary>
	public Bounds boundsToFit = new Bounds (Vector3.zero, Vector3.one);

	public virtual void Attach (BattleEntity ent)
	{
		attachedBattleEntity = ent;
		SetListeners ();

		if (battleEntityDiedHideParent != null) {
			// Re-shows the part hidden by an earlier death, since objects returned to the pool are
			// attached again.
			battleEntityDiedHideParent.SetActive (true);
		}

		FitToAttachedObject ();
	}

	protected void FitToAttachedObject ()
	{
		if (attachedBattleEntity == null) {
			return;
		}

		transform.parent = attachedBattleEntity.transform;
		var myBounds = attachedBattleEntity.VisualBounds;

		// Per-axis scale is entity size over fit size, e.g. fit size (1, 0.5, 1) and entity size
		// (2, 3, 1) give scale (2, 6, 1); an axis whose fit size is zero or less keeps scale 1.
		var sizeToFit = boundsToFit.size;
		var entSize = myBounds.size;
		var mySize = Vector3.one;

		if (sizeToFit.x > 0.0f) {
			mySize.x = entSize.x / sizeToFit.x;
		}

		if (sizeToFit.y > 0.0f) {
			mySize.y = entSize.y / sizeToFit.y;
		}

		if (sizeToFit.z > 0.0f) {
			mySize.z = entSize.z / sizeToFit.z;
		}

		transform.localScale = mySize;
		transform.position = attachedBattleEntity.transform.position + attachOffsetWorld;
		transform.localPosition += myBounds.center;
	}

	protected void SetListeners ()
	{
		if (attachedBattleEntity == null) {
			return;
		}

		// Removing before adding keeps one subscription per handler even when Attach runs again on
		// the same entity.
		attachedBattleEntity.OnBeforeDeathListeners -= AttachedBattleEntityDying;
		attachedBattleEntity.OnBeforeDeathListeners += AttachedBattleEntityDying;
		attachedBattleEntity.DespawnListeners -= AttachedBattleEntityDespawned;
		attachedBattleEntity.DespawnListeners += AttachedBattleEntityDespawned;
	}

	protected void RemoveListeners ()
	{
		if (attachedBattleEntity == null) {
			return;
		}

		attachedBattleEntity.OnBeforeDeathListeners -= AttachedBattleEntityDying;
		attachedBattleEntity.DespawnListeners -= AttachedBattleEntityDespawned;
	}

	protected virtual void AttachedBattleEntityDying (BattleEntity entity, BattleEntity.DamageSourceType reason, BattleEntity from)
	{
		AttachedEntityDied ();
	}

	protected virtual void AttachedEntityDied ()
	{
		UtilityFunctions.OptionalPlayParticles (battleEntityDiedParticles);

		if (battleEntityDiedHideParent != null) {
			battleEntityDiedHideParent.SetActive (false);
		}
	}

	protected void AttachedBattleEntityDespawned (Respawnable obj)
	{
		RemoveListeners ();

		UtilityFunctions.OptionalStopParticles (battleEntityDiedParticles);

		transform.parent = null;

		// A local copy is needed because this cannot be passed by ref.
		var me = this;
		ObjectPool.Return (ref me);
	}

	private void OnDrawGizmos ()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube (transform.position + boundsToFit.center, boundsToFit.size);
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// A battle entity placed in the world or thrown into it: enemies, buildings, flyers, weapons.
/// It wakes up when the hero comes close, collides with entities of the other side,
/// gives score when destroyed and dies when left behind.
/// </summary>
public class ActiveBattleEntity : BattleEntity
{
	public enum EntityType
	{
		Enemy,
		Building,
		Harmless,
		Weapon
	}

	public EntityType entityType = EntityType.Enemy;
	public int scoreFromDestroying;
	public GameEvent[] eventsToDispatchOnDeath;
	public Vector3 bounceForce = Vector3.zero;
	public float wakeUpDistance = 50.0f;
	public float outOfScreenDistance = 30.0f;
	public float killHeight = -20.0f;
	public float checkInterval = 0.25f;

	protected PlayerCharacter target;
	protected Rigidbody rb;
	protected bool weaponUsed;

	protected override void Awake ()
	{
		base.Awake ();
		rb = GetComponent<Rigidbody> ();
	}

	public override void Respawn ()
	{
		base.Respawn ();
		FindTarget ();
		StartCoroutine (WaitForSpawnRange ());
	}

	public override void WakeUp ()
	{
		base.WakeUp ();
		weaponUsed = false;
		FindTarget ();

		if (SceneSingletonRequireExisting<IngameController>.DoesInstanceExist) {
			SceneSingletonRequireExisting<IngameController>.Instance.BattleEntityInSpawnRange (this);
		}

		StartCoroutine (CheckIfShouldBeDead ());
	}

	protected void FindTarget ()
	{
		if (SceneSingletonRequireExisting<IngameController>.DoesInstanceExist) {
			target = SceneSingletonRequireExisting<IngameController>.Instance.Player;
		}
	}

	protected IEnumerator WaitForSpawnRange ()
	{
		while (target != null && VitalityStatus == VitalityStatus.Alive) {
			if (target.transform.position.x - transform.position.x < wakeUpDistance) {
				WakeUp ();
				yield break;
			}
			yield return new WaitForSeconds (checkInterval);
		}
	}

	protected IEnumerator CheckIfShouldBeDead ()
	{
		while (VitalityStatus == VitalityStatus.Alive) {
			if (ShouldObjectBeDead (target != null ? target.transform : null)) {
				Die (DamageSourceType.OutOfScreen);
				yield break;
			}
			yield return new WaitForSeconds (checkInterval);
		}
	}

	/// <summary>
	/// True when the entity has been left behind the hero or fell out of the world.
	/// </summary>
	protected virtual bool ShouldObjectBeDead (Transform from)
	{
		if (from == null) {
			return false;
		}
		return transform.position.x - from.position.x > outOfScreenDistance;
	}

	protected virtual void OnTriggerEnter (Collider coll)
	{
		if (VitalityStatus == VitalityStatus.Dead) {
			return;
		}

		var ent = coll.GetComponent<BattleEntity> ();
		if (ent == null || ent == this || ent.OnSameSide (sidedWith)) {
			return;
		}

		CollidedWithBattleEntity (ent, coll);
	}

	/// <summary>
	/// Lets the entity of the other side react to meeting this one, and bounces a character
	/// that lands on top of a stompable entity.
	/// </summary>
	protected virtual void CollidedWithBattleEntity (BattleEntity ent, Collider coll)
	{
		ent.EnemyEntityEncountered (this);

		var cha = ent as RunningCharacter;
		if (cha == null || bounceForce == Vector3.zero || cha.VitalityStatus != VitalityStatus.Alive) {
			return;
		}

		if (cha.transform.position.y > transform.position.y && cha.GetForce ().y <= 0.0f) {
			cha.Bounce (bounceForce);
			Singleton<EventController>.Instance.EventOccurred (GameEvent.PlayerBounced);
		}
	}

	/// <summary>
	/// An attached weapon of this entity touched an entity of the other side.
	/// </summary>
	public virtual void EnemyCollidedWithWeapon (ProxyWeapon weapon, BattleEntity entity)
	{
		if (IsDisarmed || VitalityStatus != VitalityStatus.Alive) {
			return;
		}
		entity.TakeDamage (weapon.damage, this, DamageSourceType.EnemyDefault);
	}

	public override void StartDyingSequence (DamageSourceType reason = DamageSourceType.Unknown, BattleEntity from = null)
	{
		if (VitalityStatus != VitalityStatus.Alive) {
			return;
		}

		if (reason != DamageSourceType.OutOfScreen && reason != DamageSourceType.Unknown) {
			Destroyed ();
		}

		base.StartDyingSequence (reason, from);
	}

	/// <summary>
	/// Gives the score of destroying this entity and tells the game what was destroyed.
	/// </summary>
	protected void Destroyed ()
	{
		if (scoreFromDestroying > 0 && SceneSingletonRequireExisting<IngameController>.DoesInstanceExist) {
			var kind = entityType == EntityType.Building ? IngameCollectables.Destruction : IngameCollectables.Enemy;
			SceneSingletonRequireExisting<IngameController>.Instance.ResourceCollected (kind, scoreFromDestroying);
		}

		if (eventsToDispatchOnDeath != null) {
			foreach (var ev in eventsToDispatchOnDeath) {
				Singleton<EventController>.Instance.EventOccurred (ev);
			}
		}
	}

	public override void Die (DamageSourceType reason, BattleEntity from = null)
	{
		if (VitalityStatus == VitalityStatus.Dead) {
			return;
		}

		if (SceneSingletonRequireExisting<IngameController>.DoesInstanceExist) {
			SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDied (this, reason, from);
		}

		base.Die (reason, from);
	}
}

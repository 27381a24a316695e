/*
 * A thrown weapon that freezes enemies instead of damaging them. A direct hit freezes the struck
 * active entity. A ground hit freezes every living, opposing entity on the enemy layer within
 * freezeArea. Freezing disarms the entity, attaches pooled freeze visuals and can broadcast an
 * enemy-frozen event.
 */
using UnityEngine;

public class Snowball : FlyingWeapon
{
	public AudioClip freezeAreaAudio;
	public BattleEntityAttachObject freezeVisuals;
	public float freezeArea = 10f;
	public bool broadCastFreezeEvent = true;
	
	
	protected override void CollidedWithBattleEntity(BattleEntity ent, Collider coll)
	{
		ActiveBattleEntity active = ent as ActiveBattleEntity;
		
		if (active == null) {
			return;
		}
		
		if (!ShouldHitEntity(ent)) {
			return;
		}
		
		if (dyingParticles != null) {
			dyingParticles.Play();
		}
		FreezeEnemy(active);
		if (disappearOnEnemyHit) {
			StartCoroutine(DyingSequence(BattleEntity.DamageSourceType.Unknown, null));
		}
	}
	
	protected override void CollidedWithGround()
	{
		// Once groundHit is set, nothing runs, not even the base ground handling.
		if(groundHit) return;
		FreezeArea(freezeArea);
		
		base.CollidedWithGround();
	}
	
	protected void FreezeArea(float area)
	{
		// Only colliders on EnemyLayer are tested, using a bit mask built from the layer index.
		Collider[] colliders = Physics.OverlapSphere(transform.position, freezeArea, 1 << LayerMask.NameToLayer("EnemyLayer"));
		
		foreach(Collider coll in colliders)
		{
			ActiveBattleEntity ent = coll.GetComponent<ActiveBattleEntity>();
			if(ent == null) continue;
			if(ent.VitalityStatus != ActiveBattleEntity.VitalityCase.Alive || ent.OnSameSide(sidedWith)) continue;
			FreezeEnemy(ent);
		}
		
		UtilityFunctions.OptionalPlayAudio(freezeAreaAudio, false);
	}
	
	protected void FreezeEnemy(ActiveBattleEntity ent)
	{
		// Disarmed, non-living and building entities are skipped, so an already frozen entity
		// isn't frozen or announced again.
		if(ent.IsDisarmed || ent.VitalityStatus != ActiveBattleEntity.VitalityCase.Alive || ent.entityType == ActiveBattleEntity.EntityType.Building) return;
		
		UtilityFunctions.OptionalPlayAudio(hitEnemyAudio, false);
		
		ent.IsDisarmed = true;
		
		BattleEntityAttachObject freezeObj = ObjectPool.Get<BattleEntityAttachObject>(freezeVisuals, false);
		freezeObj.Attach(ent);
		
		if(broadCastFreezeEvent) Singleton<EventController>.Instance.EventOccurred(GameEvent.EnemyFrozen, null);
	}
	
	protected override void OnDrawGizmos()
	{
		base.OnDrawGizmos ();
		
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, freezeArea);
	}
}

/*
 * Trades damage on contact: it hits the other entity first, with zero damage when disarmed, then
 * takes the other's damage if that entity is still armed and alive.
 */
using UnityEngine;

public class NonStompableStaticBattleEntity : ActiveBattleEntity
{
	protected override void CollidedWithBattleEntity (BattleEntity ent, Collider coll)
	{
		if (VitalityStatus != EntityVitalityStatus.Alive || ent.VitalityStatus == BattleEntity.EntityVitalityStatus.Dead) {
			return;
		}

		ent.TakeDamage (IsDisarmed ? 0 : damage, this, DamageSourceType.EnemyStatic);

		base.CollidedWithBattleEntity (ent, coll);

		if (ent.IsDisarmed || ent.VitalityStatus != EntityVitalityStatus.Alive) {
			return;
		}

		TakeDamage (ent.damage, ent, DamageSourceType.EnemyDefault);
	}
}

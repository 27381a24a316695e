/*
 * Takes damage equal to a colliding entity's damage value, after base collision handling, when
 * that entity is armed and alive.
 */
using UnityEngine;

public class DestroyableBattleEntity : ActiveBattleEntity
{
	protected override void CollidedWithBattleEntity (BattleEntity ent, Collider coll)
	{
		base.CollidedWithBattleEntity (ent, coll);

		if (ent.IsDisarmed || ent.VitalityStatus != EntityVitalityStatus.Alive) {
			return;
		}

		TakeDamage (ent.damage, ent, DamageSourceType.EnemyDefault);
	}
}

/*
 * A weapon entity that damages opposing entities entering its trigger while it is alive and armed.
 * It uses optionalDamageDealer's damage and identity when that is set, and its own otherwise. It
 * cannot take damage itself.
 */
using UnityEngine;

/// <summary>
/// A melee weapon.
/// </summary>
public class MeleeWeapon : BattleEntity 
{
    public BattleEntity optionalDamageDealer;

    public override bool TakeDamage(int dmg, BattleEntity from, DamageSourceType sourceType)
    {
        return false;
    }

    public override void EnemyEntityEncountered(BattleEntity ent)
    {
        base.EnemyEntityEncountered(ent);
        if (VitalityStatus == EntityVitalityStatus.Alive && !IsDisarmed)
        {
            BattleEntity dealer = optionalDamageDealer ?? this;
            ent.TakeDamage(dealer.damage, dealer, DamageSourceType.EnemyDefault);
        }
    }

    protected virtual void OnTriggerEnter(Collider coll)
    {
        BattleEntity ent = coll.GetComponent<BattleEntity>();
        if (ent == null)
            return;
        // Entities on the same side are ignored before any hit logic runs.
        if (ent.OnSameSide(sidedWith))
            return;
        EnemyEntityEncountered(ent);
    }
}

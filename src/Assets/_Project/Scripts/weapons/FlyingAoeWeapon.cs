/*
 * A flying weapon whose first hit, on the ground or on an eligible entity, plays its AoE particles
 * and destroys enemies within damageRadius of its position. damageDone limits this to one blast
 * per launch, and WakeUp clears it.
 */
using UnityEngine;

/// <summary>
/// A flying weapon that deals AoE damage upon ground or enemy encounter.
/// </summary>
public class FlyingAoeWeapon : FlyingWeapon
{
    public float damageRadius = 5;
    public ParticleSystem[] aoedamageParticles;

    private bool damageDone;

    public override void WakeUp()
    {
        damageDone = false;

        base.WakeUp();
    }

    protected override void CollidedWithGround()
    {
        // Ground handling is skipped only when the weapon is both dead and disarmed, the same
        // check the base class makes.
        if (VitalityStatus == EntityVitalityStatus.Dead 
            && IsDisarmed)
            return;

        // groundHit is still false on the first contact, because the base call below is what sets
        // it.
        if (!groundHit)
            DoDamage();
        
        base.CollidedWithGround();
    }
    void DoDamage()
    {
        if (damageDone)
            return;

        damageDone = true;


        UtilityFunctions.OptionalPlayParticles(aoedamageParticles);
        UtilityFunctions.DestroyEnemiesAroundArea(this, transform.position, damageRadius);
    }

    protected override void CollidedWithBattleEntity(BattleEntity ent, Collider coll)
    {
        if (!ShouldHitEntity(ent))
            return;

        DoDamage();

        base.CollidedWithBattleEntity(ent, coll);
    }
    public override void EnemyEntityEncountered(BattleEntity ent)
    {
        if (!ShouldHitEntity(ent))
            return;
        DoDamage();
        base.EnemyEntityEncountered(ent);
    }

    protected override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        Gizmos.matrix = Matrix4x4.identity;
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, damageRadius);
    }
}

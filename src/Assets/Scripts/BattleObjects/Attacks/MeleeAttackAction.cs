/*
 * Drives a melee attack that waits for a trigger to report an opposing entity before striking.
 * Activate disarms the owner and hooks the trigger handler. Attack raises the attackReady flag,
 * and AttackTriggerTriggered uses that flag to accept the first opposing entity as attackTarget.
 * Once a target is set, Attack plays the base attack, waits the damage delay, plays the hit
 * particles, and damages opponents inside a sphere. It then resets the shared target and flag for
 * the next activation.
 */
using UnityEngine;
using System.Collections;


public class MeleeAttackAction : AttackAction
{
    /// <summary>
    /// Set only by AttackTriggerTriggered while attackReady is true, and cleared at the end of each
    /// attack.
    /// </summary>
    protected BattleEntity attackTarget;
    public float damageRadius = 1f;
    public ParticleSystem[] hitParticles;
    public Vector3 damageOffset;
    public DelegateTriggerEvents triggerEventDelegate;

    /// <summary>
    /// True only while an Attack is waiting for or running its strike, so trigger contacts at other
    /// times are ignored.
    /// </summary>
    protected bool attackReady;
    
    
    public override void Activate(BattleEntity target)
    {
        base.Activate(target);
        owner.IsDisarmed = true;
        // Removing the handler before adding it keeps repeated activations from subscribing it
        // more than once, which would otherwise run it several times per contact.
        triggerEventDelegate.TriggerEnterOccurredListeners -= AttackTriggerTriggered;
        triggerEventDelegate.TriggerEnterOccurredListeners += AttackTriggerTriggered;
    }
    
    protected override IEnumerator Attack()
    {
        attackReady = true;
        
        // The strike cannot begin until the trigger handler supplies a target, so this loop may
        // wait for any number of frames.
        while(attackTarget == null)
        {
            yield return null;    
        }
        
        StartCoroutine(base.Attack());
        yield return new WaitForSeconds(waitBeforeDealingDamage);
        if(hitParticles != null)
        {
            foreach(ParticleSystem hitParticle in hitParticles)
            {
                hitParticle.Play();
            }
        }
        // The owner is armed only for the short damage window below and is disarmed again right
        // after it.
        owner.IsDisarmed = false;
        
        // Only colliders on the layer named EnemyLayer are found, with the sphere centred at the
        // owner position plus damageOffset.
        Collider[] colliders = Physics.OverlapSphere(transform.position + damageOffset, damageRadius, 1 << LayerMask.NameToLayer("EnemyLayer"));
        foreach(Collider col in colliders)
        {
            BattleEntity ent = col.GetComponent<BattleEntity>();
            if(ent == null || ent == this)
            {
                continue;
            }  
            // Entities on the owner's side are skipped, so friends inside the sphere take no
            // damage.
            if(ent.OnSameSide(owner.sidedWith))
            {
                continue;
            }
            ent.TakeDamage(owner.damage, owner, BattleEntity.DamageSourceType.EnemyDefault);
            
        }
        owner.IsDisarmed = true;
        attackTarget = null;
        attackReady = false;
    }
    private void AttackTriggerTriggered(Collider coll)
    {
        // The first accepted target is kept, and later contacts cannot replace it until Attack
        // clears it.
        if(attackReady == false || attackTarget != null)
        {
            return;
        }
        
        BattleEntity ent = coll.GetComponent<BattleEntity>();
        if(ent == null)
        {
            return;
        }
        
        if(ent.OnSameSide(owner.sidedWith))
        {
            return;
        }
        
        attackTarget = ent;
    }
    
    protected void OnDrawGizmos()
    {
        Gizmos.matrix = Matrix4x4.identity;
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position + damageOffset, damageRadius);
    }
}

/*
 * Runs an attack that searches for an opposing entity, moves onto it, deals area damage and then
 * retreats. Attack takes over movement, polls TryToFindAttackTarget every half second, and gives
 * up through CleanupAfterInterrupt if paused with no target. After a hit, DoDamage destroys
 * enemies around the current position. Unless paused, the attacker then moves back to the player
 * target at its starting height. GetDamageAreaCenterPosition sets where the search sphere lies and
 * is shared by the search and the gizmos.
 */
using UnityEngine;
using System.Collections;


public class SeekAttackAction : AttackAction
{
    // moving towards the target
    public float attackSpeed = 100f;
    public float retreatTime = 3f; // in seconds
    public Vector2 attackOffsetFromPlayerTarget = Vector2.zero;
    public float attackRadius = 10f;
    public float damageRadius = 5f;
    
    
    protected override IEnumerator Attack()
    {
        // Set true for the whole attack and reset either at the end or through
        // CleanupAfterInterrupt on an interrupted path.
        IsActionOverridingMovement = true;
        BattleEntity attackTarget = TryToFindAttackTarget();
        // Polling stops when a target is found or when the action is paused. Only the paused case
        // leaves the target null.
        while (attackTarget == null && isPaused == false)
        {
            yield return new WaitForSeconds(0.5f);
            attackTarget = TryToFindAttackTarget();
        }
        if (attackTarget == null)
        {
            CleanupAfterInterrupt();
            yield break;
        }
        

        // The height is kept so the retreat can bring the attacker back to the level it started
        // from.
        float initialHeight = transform.position.y;
        StartCoroutine(base.Attack());
        if(waitBeforeDealingDamage > 0f)
        {
            yield return new WaitForSeconds(waitBeforeDealingDamage);
        }
        float dist = (attackTarget.transform.position - transform.position).magnitude;
        // The rate is attackSpeed divided by the current distance. With attackSpeed 100 and a
        // distance of 50 the rate is 2, so a farther target gets a proportionally smaller rate.
        yield return StartCoroutine(UtilityFunctions.MoveToPosition(transform, transform.position, attackTarget.transform, attackSpeed / dist, Vector3.zero));
        DoDamage();
        if(AfterActionAnimationCleanupHandler != null)
        {
            AfterActionAnimationCleanupHandler();
        }
        if (isPaused)
        {
            CleanupAfterInterrupt();
            yield break;
        }
        Transform playerTargetTransform = IngameController.Instance.playerTarget.targetTransform;
        // The vertical offset is the starting height minus the player target's height. For
        // example, a start y of 10 and a target y of 4 give an upward offset of 6. The rate is 1 /
        // retreatTime, so 3 seconds gives about 0.33.
        yield return StartCoroutine(UtilityFunctions.MoveToPositionIgnoringZ(transform, transform.position, playerTargetTransform, 1f / retreatTime, Vector2.up * (initialHeight - playerTargetTransform.position.y)));
        IsActionOverridingMovement = false;
    }
    
    // virtual so we can add something extra in derived classes
    protected virtual void CleanupAfterInterrupt()
    {
        IsActionOverridingMovement = false;
    }
    
    protected void DoDamage()
    {
        // A disarmed owner deals no damage, even though the lunge still happens.
        if (owner.IsDisarmed)
        {
            return;
        }
        UtilityFunctions.DestroyEnemiesAroundArea(owner, transform.position, damageRadius);
    }
    
    protected BattleEntity TryToFindAttackTarget()
    {
        // The first alive, opposing ActiveBattleEntity in the returned array is chosen. This is
        // not necessarily the nearest one.
        Collider[] enemies = Physics.OverlapSphere(GetDamageAreaCenterPosition(), attackRadius, 1 << LayerMask.NameToLayer("EnemyLayer"));
        foreach(Collider col in enemies)
        {
            ActiveBattleEntity ent = col.GetComponent<ActiveBattleEntity>();
            if(ent == null)
            {
                continue;
            }
            if(ent.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive || ent.OnSameSide(owner.sidedWith))
            {
                continue;
            }
            return ent;
        }
        return null;
    }
    protected Vector3 GetDamageAreaCenterPosition()
    {
        Vector3 ret;
        // While paused the search centres on the attacker itself; otherwise it centres on the
        // player target.
        if (isPaused)
        {
            ret = transform.position;
        }
        else
        {
            ret = IngameController.Instance.playerTarget.targetTransform.position;
        }
        
        ret.x += attackOffsetFromPlayerTarget.x;
        ret.y += attackOffsetFromPlayerTarget.y;
        // Z always comes from this transform, so the sphere lies in the attacker's own depth plane
        // whatever the player target's z is.
        ret.z = transform.position.z;
        return ret;
    }
    
    protected virtual void OnDrawGizmos()
    {
        Gizmos.matrix = Matrix4x4.identity;
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(GetDamageAreaCenterPosition(), attackRadius);
        
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, damageRadius);
    }
}

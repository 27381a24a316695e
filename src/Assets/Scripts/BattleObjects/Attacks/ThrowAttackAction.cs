/*
 * Holds a pooled flying weapon at throwNode and throws it on each attack. Activate and the end of
 * every Attack call SpawnWeapon, which fetches a weapon, freezes its physics, parents it to
 * throwNode and disarms it. Update pins the held weapon to the node each frame. Attack waits the
 * damage delay, launches the held weapon with throwForce, drops the reference, and after half a
 * second spawns the next weapon.
 */
using UnityEngine;
using System.Collections;


public class ThrowAttackAction : AttackAction
{
    public FlyingWeapon weapon;
    public Transform throwNode;
    public Vector3 throwForce = new Vector3(-100f, 30f, 0f);
    
    protected FlyingWeapon currentWeapon;
    
    
    public override void Activate(BattleEntity target)
    {
        base.Activate(target);
        SpawnWeapon();
    }
    
    protected virtual void SpawnWeapon()
    {
        // The pooled weapon may keep physics state from an earlier throw, so velocity, gravity and
        // constant force are reset below before it is held.
        currentWeapon = ObjectPool.Get<FlyingWeapon>(weapon, false);
        currentWeapon.SetupLocalTransformDefaults();
        Rigidbody rigid = currentWeapon.GetComponent<Rigidbody>();
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        rigid.isKinematic = true;
        rigid.useGravity = false;
        currentWeapon.GetComponent<ConstantForce>().enabled = false;
        currentWeapon.transform.parent = throwNode;
        currentWeapon.transform.localPosition = Vector3.zero;
        currentWeapon.SetupLocalTransformDefaults();
        currentWeapon.IsDisarmed = true;
    }
    
    protected virtual void Update()
    {
        if(currentWeapon == null)
        {
            return;
        }
        // The held weapon is kept at local zero every frame so it follows throwNode. This stops
        // once the reference is cleared at throw time.
        currentWeapon.transform.localPosition = Vector3.zero;
    }
    
    protected override IEnumerator Attack()
    {
        StartCoroutine(base.Attack());
        // If no weapon is held, nothing is thrown and a new one is spawned straight away.
        if(currentWeapon != null)
        {
            yield return new WaitForSeconds(waitBeforeDealingDamage);
            
            currentWeapon.ShootToDirection(throwForce, transform.parent);
            // Clearing the reference stops Update from pulling the thrown weapon back to the node.
            currentWeapon = null;
            yield return new WaitForSeconds(0.5f);
        }
        SpawnWeapon();
    }
}

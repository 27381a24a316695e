/*
 * Throws several pooled weapons at once, each from spawnNode with its own random impulse. After
 * the damage delay, Attack draws one force per weapon, with each axis between the min and max
 * vectors. SpawnFireball resets the weapon's velocities, applies the force as an impulse and wakes
 * it.
 */
using UnityEngine;
using System.Collections;


public class ThrowMultipleAttackAction : AttackAction
{
    public FlyingWeapon weapon;
    public Transform spawnNode;
    public int weaponSpawnCount = 3;
    public Vector3 throwForceMin = new Vector3(-70f, 20f, 0f);
    public Vector3 throwForceMax = new Vector3(-130f, 50f, 0f);
    
    protected void SpawnFireball(Vector3 force)
    {
        FlyingWeapon w = ObjectPool.Get<FlyingWeapon>(weapon, false);
        w.transform.position = spawnNode.position;
        Rigidbody rigid = w.GetComponent<Rigidbody>();
        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        rigid.AddForce(force, ForceMode.Impulse);
        w.WakeUp();
    }
    
    protected override IEnumerator Attack()
    {
        StartCoroutine(base.Attack());
        yield return new WaitForSeconds(waitBeforeDealingDamage);
        // A weaponSpawnCount of zero or below throws nothing.
        for(int i = 0; i < weaponSpawnCount; ++i)
        {
            // With the defaults, x falls between -130 and -70, y between 20 and 50, and z is 0.
            Vector3 force = new Vector3(Random.Range(throwForceMax.x, throwForceMin.x), Random.Range(throwForceMin.y, throwForceMax.y), Random.Range(throwForceMin.z, throwForceMax.z));
            SpawnFireball(force);
        }
        yield return null;
    }
}

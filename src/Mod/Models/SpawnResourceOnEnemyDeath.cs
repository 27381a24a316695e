/*
 * Booster that drops pooled collectables when an enemy-side entity dies for any reason except
 * leaving the screen. Each death spawns resources based on the primary attribute. Each resource
 * gets an impulse in a random direction within an arc and stays uncollectable for a short delay.
 */
using UnityEngine;
using System.Collections;

public class SpawnResourceOnEnemyDeath : FollowPlayerBooster
{
    public Collectable resourceToSpawn;
    public float spawnArcDirection;
    public float spawnArcAngle = 30f;
    public Vector2 spawnStrengthMinMax = new Vector2(30, 50);
    public float timeToEnableCollectable = 0.5f;

    public override void Activate()
    {
        base.Activate();
        SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners -= ActiveBattleEntityDied;
        SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners += ActiveBattleEntityDied;
        SceneSingleton<PrespawnHandler>.Instance.Pregenerate<Collectable>(resourceToSpawn, 6);
    }

    protected void ActiveBattleEntityDied(ActiveBattleEntity enemy, BattleEntity.DamageSourceType reason, BattleEntity from)
    {
        if (reason == BattleEntity.DamageSourceType.OutOfScreen || !enemy.OnSameSide(BattleEntity.Side.Enemy))
        {
            return;
        }

        // The loop runs while i is below the attribute, so 2.5 spawns three resources and 0 spawns
        // none.
        for (int i = 0; i < currentPrimaryAttribute; i++)
        {
            SpawnResource(enemy.transform.position);
        }
    }

    protected void SpawnResource(Vector3 pos)
    {        
        // Picks an angle in degrees, uniformly within the arc centred on spawnArcDirection;
        // direction 0 and arc 30 give -15 to 15. It is then rotated about the z axis from straight
        // up.
        float angle = spawnArcDirection - (spawnArcAngle * 0.5f) + (spawnArcAngle * UnityEngine.Random.Range(0f, 1f));
        Vector3 dir = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.up;

        // Impulse strength is random between min and max; if min isn't below max, min is used as
        // is.
        dir *= spawnStrengthMinMax.x < spawnStrengthMinMax.y ? UnityEngine.Random.Range(spawnStrengthMinMax.x, spawnStrengthMinMax.y) : spawnStrengthMinMax.x;

        Collectable res = ObjectPool.Get<Collectable>(resourceToSpawn);
        res.transform.position = pos;
        res.Respawn();
        // The coroutine disables collection before its first yield, so the resource can't be
        // picked up even on this frame.
        StartCoroutine(EnableCollectableAfter(timeToEnableCollectable, res));
        


        Rigidbody rb = res.GetComponent<Rigidbody>();
        // Clearing velocity first stops motion left over from pooled use from adding to the
        // impulse.
        rb.velocity = Vector3.zero;
        rb.AddForce(dir, ForceMode.Impulse);
    }

    IEnumerator EnableCollectableAfter(float time, Collectable collectable)
    {
        collectable.CollectableEnabled = false;

        yield return new WaitForSeconds(time);

        collectable.CollectableEnabled = true;
    }

    void OnDrawGizmos()
    {
    }
}

/*
 * When collected, strikes living enemies near the pickup with lightning. It plays a named camera
 * effect and a camera shake, then finds colliders on the enemy layer inside a sphere. Each
 * enemy-side, living BattleEntity in that sphere takes damage. A pooled lightning visual is placed
 * on an enemy only when TakeDamage returns true. The same sphere is drawn as a gizmo in the
 * editor.
 */
using UnityEngine;

public class CollectableLightningSpawner : Collectable
{
    public DestroyObjectAfterTimeHasPassed lightningVisuals;
    public string effectName;
    public float shakeTime;
    public int damage = 1;
    /// <summary>
    /// Centre of the damage sphere relative to the pickup; by default it sits 8 units along
    /// negative x.
    /// </summary>
    public Vector3 zapOffset = new Vector3(-8f, 0f, 0f);
    public float zapRadius = 20f;

    /// <summary>
    /// Range in degrees for the random z rotation of each bolt; if x is not less than y, the bolts
    /// keep their pooled rotation.
    /// </summary>
    public Vector2 lightningRotationMinMax = new Vector2(-10f, 10f);

    public Vector3 spatialShakeForces = Vector3.zero;
    public Vector3 spatialShakeSpeeds = Vector3.one;
    /// <summary>
    /// x is the angular force and y the angular speed passed to the shake controller.
    /// </summary>
    public Vector2 angularShakeForce = Vector2.zero;


    void Awake()
    {
        // Fills the pool with visuals ahead of time, so SpawnLightning can take them from
        // ObjectPool while the game runs.
        SceneSingleton<PrespawnHandler>.Instance.Pregenerate(lightningVisuals, 7);
    }

    protected override void OnCollect(PlayerCharacter cha)
    {
        base.OnCollect (cha);
        DoLightningEffects();
        // LayerMask.NameToLayer gives a layer index, and shifting 1 by it gives a mask that holds
        // only that layer.
        Collider[] colliders = Physics.OverlapSphere(transform.position + zapOffset, zapRadius, 1 << LayerMask.NameToLayer("EnemyLayer"));
        for(int i = 0; i < colliders.Length; i++)
        {
            BattleEntity entity = colliders[i].GetComponent<BattleEntity>();
            if(entity == null)
                continue;
            // Enemy-layer colliders can still belong to other sides, so the side is checked as
            // well.
            if(!entity.OnSameSide(BattleEntity.Side.Enemy))
                continue;
            if(entity.VitalityStatus != BattleEntity.Vitality.Alive) // Already dying, leave it be
                continue;
            
            // The bolt appears only when TakeDamage reports true, so hits that it turns down show
            // no lightning.
            if(entity.TakeDamage(damage, null, BattleEntity.DamageSourceType.EnemyPower))
            {
                SpawnLightning(entity.transform.position);
            }
        }
    }

    protected void DoLightningEffects()
    {
        if(effectName == null)
            return;
        IngameController.Instance.cameraVisualEffects.PlayEffect(effectName);

        // Shakes the camera for shakeTime seconds with the spatial forces and speeds, and the
        // angular force and speed taken from angularShakeForce.
        IngameController.Instance.mainCameraController.shakeController.Shake(spatialShakeForces, angularShakeForce.x, shakeTime, spatialShakeSpeeds, angularShakeForce.y);
    }

    protected void SpawnLightning(Vector3 pos)
    {
        // The pooled visual is taken inactive, so it can be rotated and placed before it becomes
        // visible.
        var go = ObjectPool.Get<DestroyObjectAfterTimeHasPassed>(lightningVisuals, false);
        if (lightningRotationMinMax.x < lightningRotationMinMax.y)
        {
            // With the default (-10, 10), each bolt is tilted by a random angle between -10 and 10
            // degrees about the z axis.
            var rot = Quaternion.AngleAxis(Random.Range(lightningRotationMinMax.x, lightningRotationMinMax.y), Vector3.forward);
            go.transform.localRotation = rot;
        }

        go.transform.position = pos;
        go.gameObject.SetActive(true);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position + zapOffset, zapRadius);
    }
}

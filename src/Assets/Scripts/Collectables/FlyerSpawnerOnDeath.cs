/*
 * Sometimes spawns a named Flyer at the entity's position when the BattleEntity on the same object
 * is about to die. The chance is spawnProbability times the gem multiplier from IngameController.
 * Deaths from going out of screen never spawn one.
 */
using UnityEngine;

public class FlyerSpawnerOnDeath : MonoBehaviour
{
    public string flyerName;
    protected BattleEntity entity;

    public float spawnProbability = 1f;

    void Start()
    {
        if(entity == null)
            entity = GetComponent<BattleEntity>();

        // Removing the handler before adding it keeps it to one subscription, even if Start ran
        // more than once.
        entity.OnBeforeDeathListeners -= EntityDying;
        entity.OnBeforeDeathListeners += EntityDying;
    }

    protected void EntityDying(BattleEntity ent, BattleEntity.DamageSourceType reason, BattleEntity from)
    {
        // With spawnProbability 0.25 and a multiplier of 2, a flyer spawns when the roll is below
        // 0.5, so about half the time.
        if(reason == BattleEntity.DamageSourceType.OutOfScreen || Random.Range(0f, 1f) >= spawnProbability * IngameController.Instance.gemSpawnProbabilityMultiplier)
            return;
        // The prototype is looked up by flyerName in SpawnObjectList, and its Flyer component is
        // what gets spawned.
        var powerup = SceneSingleton<SpawnObjectList>.Instance.GetPrototype(flyerName).GetComponent<Flyer>();
        Flyer.SpawnFlyer(powerup, entity.transform.position);
    }
}

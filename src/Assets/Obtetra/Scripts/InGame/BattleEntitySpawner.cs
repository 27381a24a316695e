/*
 * Takes entities from the object pool and parents them under this spawner at a given position. It
 * clears their rigidbody motion and respawns them. For owned entities, the despawn event returns
 * them to the pool under this transform.
 */
using UnityEngine;
using System.Collections;


public class BattleEntitySpawner : SceneSingleton<BattleEntitySpawner> 
{
    protected PlayerCharacter player;

    private void Start()
    {
        player = SceneSingletonRequireExisting<IngameController>.Instance.Player;
    }

    public Respawnable CreateEntity(Respawnable proto, Vector3 position, bool takeOwnership = true)
    {
        if (proto == null)
        {
            return null;
        }

        Respawnable entity = ObjectPool.Get<Respawnable>(proto, false);

        // Parent under this for hierarchy.
        entity.transform.parent = transform;

        Rigidbody rigidbody = entity.GetComponent<Rigidbody>();
        // A pooled object may keep velocity from its last use. Only non-kinematic bodies are
        // reset.
        if (rigidbody != null && !rigidbody.isKinematic)
        {
            rigidbody.velocity = Vector3.zero;
            rigidbody.angularVelocity = Vector3.zero;
        }
        if (takeOwnership)
        {
            // Removing before adding keeps a reused pooled entity from being subscribed twice,
            // which would return it to the pool twice.
            entity.DespawnListeners -= SpawnedEntityDied;
            entity.DespawnListeners += SpawnedEntityDied;
        }

        // The position is set before activation and Respawn, so both see the new location.
        entity.transform.position = position;
        entity.gameObject.SetActive(true);
        entity.Respawn();

        return entity;
    }

    private void SpawnedEntityDied(Respawnable entity)
    {
        StartCoroutine(SafeRemoveEntity(entity));
    }

    protected IEnumerator SafeRemoveEntity(Respawnable entity)
    {
        ObjectPool.Return(ref entity, true, transform);
        yield break;
    }
}

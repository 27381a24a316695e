/*
 * Warms the object pool at scene start by taking and returning instances for each inspector
 * definition. spawnedObjects records, per component name, the count already requested. A later
 * call with a count no larger than that does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrespawnHandler : SceneSingleton<PrespawnHandler> 
{
    [System.Serializable]
    public class PrespawnDefinition
    {
        public Component prespawnComponent;
        public int prespawnCount = 6;
    }

    public PrespawnDefinition[] objectsToPrespawn;
    protected Dictionary<string, int> spawnedObjects = new Dictionary<string, int>();

	// Use this for initialization
	void Start () 
    {
        if(objectsToPrespawn == null) return;

        foreach (var def in objectsToPrespawn)
        {
            Pregenerate(def.prespawnComponent, def.prespawnCount);
        }
	}

    public void Pregenerate<T>(T component, int count) where T : Component
    {
        // Keyed by name, so different prototypes that share a name share one count.
        if (!spawnedObjects.ContainsKey(component.name))
        {
            spawnedObjects[component.name] = 0;
        }

        int toSpawnCount = count - spawnedObjects[component.name];

        if(toSpawnCount <= 0)
        {
            return;
        }

        spawnedObjects[component.name] = count;

        for (int i = 0; i < count; ++i)
        {
            // Boom. Spawned!
            T spawned = ObjectPool.Get<T>(component, true);
            // Each instance goes straight back to the pool.
            ObjectPool.Return(ref spawned, true);
        }
    }
}

/*
 * Looks up a prototype in SpawnObjectList by the name of each transform in this object's
 * hierarchy, including its own.
 */
using UnityEngine;

public class PrototypeSpawner : MonoBehaviour
{
    public void Initialize()
    {
        Transform[] spawnPoints = GetComponentsInChildren<Transform>();
		SpawnObjectList instance = SceneSingleton<SpawnObjectList>.Instance;

        foreach (Transform trans in spawnPoints)
        {
            GameObject proto = instance.GetPrototype(trans.name);
            if (proto == null) continue;
        }
    }
}

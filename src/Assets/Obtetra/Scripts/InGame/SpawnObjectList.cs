/*
 * Builds a name-to-prototype lookup on Awake and returns null for unknown names.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnObjectList : SceneSingleton<SpawnObjectList>
{
    public GameObject[] prototypes;
    protected Dictionary<string, GameObject> protoDict = new Dictionary<string, GameObject>();

    protected override void Awake()
    {
        base.Awake();

        foreach (GameObject o in prototypes)
        {
            // Dictionary.Add throws on a duplicate name, so prototype names must be unique.
            protoDict.Add(o.name, o);
        }
    }

    public GameObject GetPrototype(string name)
    {
        return protoDict.ContainsKey(name) ? protoDict[name] : null;
    }
}

/*
 * Scene singleton that indexes the modifier prefabs assigned in the Inspector by their GameObject
 * name. GetModifier returns null for an unknown name.
 */
using UnityEngine;
using System.Collections.Generic;

//! A singleton containing a list of player modifiers.
public class IngameModifiersList : SceneSingletonRequireExisting<IngameModifiersList>
{
    public GameObject[] modifiers;
    protected Dictionary<string, GameObject> modifiersDict = new Dictionary<string, GameObject>();

    protected override void Awake()
    {
        base.Awake();

        foreach (GameObject mod in modifiers)
        {
            // Dictionary.Add throws if two prefabs share a name.
            modifiersDict.Add(mod.name, mod);
        }
    }

    public GameObject GetModifier(string id)
    {
        return modifiersDict.ContainsKey(id) ? modifiersDict[id] : null;
    }
}

/*
 * Scene singleton that indexes the assigned materials by name in Awake; GetMaterial returns null
 * for unknown names, and duplicate names make Add throw.
 */
using System.Collections.Generic;

using UnityEngine;

public class CardMaterialList : SceneSingleton <CardMaterialList>
{
    public Material[] materials;

    protected Dictionary <string, Material> materialsDict = new Dictionary<string, Material> ();

    protected override void Awake ()
    {
        base.Awake ();
        foreach (Material mat in materials) {
            materialsDict.Add (mat.name, mat);
        }
    }

    public Material GetMaterial (string id)
    {
        return materialsDict.ContainsKey (id) ? materialsDict[id] : null;
    }
}

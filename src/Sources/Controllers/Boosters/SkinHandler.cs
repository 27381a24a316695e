/*
 * Maps skin slot objects by their GameObject names so SkinItem assets can find renderers.
 * Initialize is guarded, so it runs once, from Awake or from the first lookup. Skin ids are loaded
 * from Resources under "HeroSkin/" and activated or deactivated against this handler.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkinHandler : MonoBehaviour
{
    public GameObject[] skinSlotList;
    protected Dictionary<string, GameObject> skinSlots = new Dictionary<string, GameObject>();
    protected bool initialized = false;

    void Awake()
    {
        Initialize();
    }

    protected void Initialize()
    {
        if (initialized)
        {
            return;
        }
        foreach (GameObject skinSlot in skinSlotList)
        {
            // Two slots with the same name make Add throw.
            skinSlots.Add(skinSlot.name, skinSlot);
        }
        initialized = true;
    }

    public GameObject GetCustomizationSlot(string id)
    {
        Initialize();
        // An unknown id gives null, which SkinItem logs and skips.
        return skinSlots.ContainsKey(id) ? skinSlots[id] : null;
    }

    public void RemoveCustomizationItem(List<string> selectedSkins)
    {
        // A null or empty list returns before any loading or initialization.
        if (selectedSkins == null || selectedSkins.Count == 0)
        {
            return;
        }
        Initialize();
        foreach (string selectedSkin in selectedSkins)
        {
            SkinItem skinItem = Resources.Load<SkinItem>("HeroSkin/" + selectedSkin);
            skinItem.Deactivate(this);
        }
    }

    public void SetupSkinItemsFromList(List<string> selectedSkins)
    {
        if (selectedSkins == null || selectedSkins.Count == 0)
        {
            return;
        }
        Initialize();
        foreach (string selectedSkin in selectedSkins)
        {
            SkinItem skinItem = Resources.Load<SkinItem>("HeroSkin/" + selectedSkin);
            skinItem.Activate(this);
        }
    }

}

/*
 * Swaps renderer materials on named slots of a SkinHandler. Activate saves each slot's current
 * material on its mapping before swapping. Deactivate puts those saved materials back.
 */
using UnityEngine;

public class SkinItem : MonoBehaviour
{

    public string CustomizationPart { get; set; }
    public CustomizationMapping[] mappings;

    [System.Serializable]
    public class CustomizationMapping
    {
        public string nodeName;
        public Material changeSkin;
        public Material originalSkin;
    }

    public void Activate(SkinHandler handler)
    {
        foreach (CustomizationMapping map in mappings)
        {
            GameObject slot = handler.GetCustomizationSlot(map.nodeName);
            // A missing slot is logged and skipped; the other mappings are still applied.
            if (slot == null)
            {
                Logger.Error("no node " + map.nodeName + " found!", false);
                continue;
            }
            // The previous material is saved on the mapping itself, which Deactivate later reads.
            map.originalSkin = slot.GetComponent<Renderer>().material;
            slot.GetComponent<Renderer>().material = map.changeSkin;
        }
    }

    public void Deactivate(SkinHandler handler)
    {
        foreach (CustomizationMapping map in mappings)
        {
            GameObject slot = handler.GetCustomizationSlot(map.nodeName);
            if (slot == null)
            {
                Logger.Error("no node " + map.nodeName + " found!", false);
                continue;
            }
            //恢复原特效，防止影响其他模式
            if (map.originalSkin != null)
            {
                slot.GetComponent<Renderer>().material = map.originalSkin;
            }
        }
    }
}

/*
 * A customization prefab instance. Activate moves each mapped part under the handler's slot of the
 * same name and hides the listed nodes. Deactivate moves the parts back under this item and shows
 * those nodes again.
 */
using System;
using UnityEngine;

public class CustomizationItem : MonoBehaviour {
	
	[Serializable]
	public class CustomizationMapping {
		public string nodeName;
		public GameObject customPart;
	}
	
	public CustomizationMapping[] mappings;
	
	public string[] hideNodesList;
	
	public string CustomizationPart { get; set; }
		
	public void Activate(CustomizationItemHandler handler) {
		foreach(CustomizationMapping m in mappings) {
			GameObject node = handler.GetCustomizationSlot(m.nodeName);
			if(node == null) {
				Logger.Error("no node " + m.nodeName + " found!", false);
				continue;
			}
			
			UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(node.transform, m.customPart.transform);
			
			// Zeroing the local pose after reparenting puts the part exactly on the slot's origin.
			m.customPart.transform.localRotation = Quaternion.identity;
			
			m.customPart.transform.localPosition = Vector3.zero;
		}
		
		if(hideNodesList != null) {			
			handler.HideNodes(hideNodesList);
		}
	}
	
	public void Deactivate(CustomizationItemHandler handler) {
		foreach(CustomizationMapping m in mappings) {
			// Back under this item, the parts get destroyed along with it when the handler
			// destroys it.
			m.customPart.transform.parent = this.transform;
		}
		
		if(hideNodesList != null) {
			handler.ShowNodes(hideNodesList);
		}
	}
}

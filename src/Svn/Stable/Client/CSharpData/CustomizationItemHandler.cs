/*
 * Dresses a character with customization items. Initialize indexes the slot objects and every
 * descendant node by name once; it is called from Awake and from the public entry points, so those
 * work even before Awake. SetupCustomizationItemsFromList resolves each selected item id to its
 * definition and prototype and instantiates it into activeCustomizations, one item per
 * CustomizationPart. Prototypes for a different hero are rejected, and their categories are
 * removed from the game's selected customizations. Hero particle items are tracked in a separate
 * list with their own add and remove methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CustomizationItemHandler : MonoBehaviour
{
    public GameObject[] customizationSlotsList;
    public string selfId;
	
	protected bool initialized = false;
	
    protected Dictionary <string, GameObject> customizationSlots = new Dictionary <string, GameObject>();
    protected Dictionary <string, CustomizationItem> activeCustomizations = new Dictionary <string, CustomizationItem>();
    protected Dictionary <string, GameObject> childNodes = new Dictionary <string, GameObject>();
	/// <summary>
	/// Prototypes rejected by the hero check during the current SetupCustomizationItemsFromList
	/// call.
	/// </summary>
	protected List<CustomizationItem> needDestroy = new List<CustomizationItem>();
	
	private List<CustomizationItem> heroParticles = new List<CustomizationItem> ();

    void Awake ()
    {
        Initialize ();
    }

    void Start ()
    {
    }

	protected void FindChildNodes ()
	{
        childNodes.Clear ();
        AddChildrenToList (this.transform);
	}
	
	protected void AddChildrenToList (Transform node)
	{
        // Depth-first walk over all descendants; when names repeat, the node visited last stays in
        // the map.
        for (int i = 0; i < node.childCount; i++) {
            Transform child = node.GetChild (i);
            if (childNodes.ContainsKey (child.name)) {
	            Logger.Error ("Found child with same name! ( " + child.name + " )", false);
	        }
        	childNodes[child.name] = child.gameObject;
	        AddChildrenToList (child);
		}
	}

    protected void Initialize ()
    {
		if(initialized) {
			return;
		}
		
        foreach (GameObject slot in customizationSlotsList) {
            // Add throws on duplicate slot names. Child nodes are captured only here, so objects
            // parented later are not in childNodes.
            customizationSlots.Add (slot.name, slot);
        }
		
		FindChildNodes();
		
		initialized = true;
    }

    public GameObject GetCustomizationSlot (string id)
    {
        Initialize ();
        return customizationSlots.ContainsKey (id) ? customizationSlots[id] : null;
    }

    public CustomizationItem SetCustomizationItemFromPrototype (CustomizationItem itemPrototype)
    {
        Initialize ();
        // An item is rejected when its definition's heroID differs from the name mapped to selfId,
        // unless selfId is null or empty and the item belongs to ogre.
        if (GameState.Instance.ConfigurationData.GetCustomizationItemDefinition (itemPrototype.name).heroID != SceneSingleton<MultiHeroHandler>.Instance.heroIdToNameMap[selfId])
        {
        	if (!(string.IsNullOrEmpty(selfId) && GameState.Instance.ConfigurationData.GetCustomizationItemDefinition (itemPrototype.name).heroID == "ogre"))
        	{
				if(SceneSingleton<MultiHeroHandler>.Instance.heroIdToNameMap[selfId] != GameState.Instance.ConfigurationData.GetCustomizationItemDefinition (itemPrototype.name).heroID)
	        	{
					Debug.Log("you r now very sucked!");
	            	needDestroy.Add (itemPrototype);
	            	return null;
	        	}
        	}
        }
		
        CustomizationItem instance = (CustomizationItem)GameObject.Instantiate (itemPrototype);
        // CustomizationPart is a property, not a serialized field, so Instantiate does not copy
        // it.
        instance.CustomizationPart = itemPrototype.CustomizationPart;
        // Only one item per part: an existing one is removed before the new one is added, which
        // also keeps Add from throwing.
        if (activeCustomizations.ContainsKey (instance.CustomizationPart)) {
            RemoveCustomizationItem (instance.CustomizationPart);
        }
        instance.transform.parent = this.transform;
        activeCustomizations.Add (instance.CustomizationPart, instance);
        instance.Activate (this);

        return instance;
    }

    public void ClearCustomizations ()
    {
        // Keys are copied first because RemoveCustomizationItem changes the dictionary, which
        // would break enumerating it directly.
        List<string> keys = new List<string>();
        foreach (var pair in activeCustomizations) {
            keys.Add (pair.Key);
        }

        foreach (string key in keys) {
            RemoveCustomizationItem(key);
        }
    }

    public void RemoveCustomizationItem (string id)
    {
        Initialize ();
        if (!activeCustomizations.ContainsKey (id)) {
            return;
        }

        // Deactivate runs first so the parts return under the item and hidden nodes reappear.
        // SetActive(false) hides the item at once, because Destroy only takes effect at the end of
        // the frame.
        activeCustomizations[id].Deactivate (this);
        activeCustomizations[id].gameObject.SetActive(false);
        GameObject.Destroy(activeCustomizations[id].gameObject);
        activeCustomizations.Remove (id);
    }

    public void HideNodes (System.Collections.Generic.IEnumerable <string> nodes)
    {
        foreach (string node in nodes) {
            if (!childNodes.ContainsKey (node)) {
                continue;
            }

            childNodes[node].SetActive (false);
        }
    }

    public void ShowNodes (System.Collections.Generic.IEnumerable <string> nodes)
    {
        foreach (string node in nodes) {
            if (!childNodes.ContainsKey (node)) {
                continue;
            }

            childNodes[node].SetActive (true);
        }
    }
    
    public void SetupCustomizationItemsFromList(Dictionary<string, string> selectedCustomizations)
    {
        needDestroy.Clear();
        // Values are item ids; keys are not read here.
        foreach (KeyValuePair<string, string> i in selectedCustomizations) {
            GameConfigurationData.CustomizationItemDefinition definition
                = GameState.Instance.ConfigurationData.GetCustomizationItemDefinition(i.Value);
            if(definition == null) {
                Logger.Error("no definition found for item " + i, false);
                continue;
            }

            CustomizationItem itemPrototype = SceneSingleton<CustomizationItemList>.Instance.GetItemPrototypeForID (definition.prefabID);
            if (itemPrototype == null) {
                Logger.Error ("no prototype found for prefabID " + definition.prefabID, false);
                continue;
            }
            
            this.SetCustomizationItemFromPrototype(itemPrototype);
        }
        
        // Each rejected item is looked up by prototype name, and its category is removed from the
        // saved selection.
        foreach (CustomizationItem p in needDestroy) {
			GameController.Instance.SelectedCustomizations.Remove(
					 GameState.Instance.ConfigurationData.GetCustomizationItemDefinition(p.name).category);
		}
    }
    
	public void SetParticlesFromPrototype (List<string> partNames, bool ingame)
	{
		if (partNames == null || partNames.Count == 0)
			return;
		
		foreach(string name in partNames) {
			CustomizationItem itemPrototype;
			// For the name fire with ingame true, the path is HeroParticles/fire_ingame.
			if (ingame)
				itemPrototype = Resources.Load <CustomizationItem> ("HeroParticles/" + name + "_ingame");
			else
				itemPrototype = Resources.Load <CustomizationItem> ("HeroParticles/" + name);
			CustomizationItem instance = (CustomizationItem)GameObject.Instantiate (itemPrototype);
			
			if (heroParticles.Contains(instance))
			{
				continue;
			}
			heroParticles.Add(instance);
			instance.Activate(this);
		}
	}
	
	public void RemoveParticlesFromPrototype ()
	{
		if (heroParticles == null || heroParticles.Count == 0)
			return;
		// Walking backwards keeps removals from shifting entries not yet visited.
		for (int i = heroParticles.Count - 1; i >= 0; i--)
		{
			heroParticles[i].Deactivate(this);
        	heroParticles[i].gameObject.SetActive(false);
        	GameObject.Destroy(heroParticles[i].gameObject);
			heroParticles.Remove(heroParticles[i]);
		}
	}
}

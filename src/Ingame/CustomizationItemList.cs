/*
 * Builds a lookup of customization item prototypes keyed by object name, and tags each one with
 * the category that the game configuration gives its prefab ID. Awake joins the configured
 * definitions with the items array, so the configuration data must already be loaded when this
 * object wakes.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomizationItemList : SceneSingleton<CustomizationItemList>
{
	public CustomizationItem[] items;

	protected Dictionary<string, CustomizationItem> itemsDict = new Dictionary<string, CustomizationItem>();

	protected override void Awake()
	{
		base.Awake();

		itemsDict.Clear();
		Dictionary<string, string> cache = new Dictionary<string, string>();
		GameConfigurationData gameConfiguration = Singleton<GameState>.Instance.ConfigurationData;
		Dictionary<string, GameConfigurationData.CustomizationItemDefinition> itemList = gameConfiguration.GetCustomizationItemIdentifiers();
		foreach (KeyValuePair<string, GameConfigurationData.CustomizationItemDefinition> item in itemList) {
			// If two definitions share a prefabID, the later one's category wins.
			cache[item.Value.prefabID] = item.Value.category;
		}
		foreach (CustomizationItem item in items) {
			// Each item's name must appear as a prefabID in the configuration, or this lookup
			// throws and the remaining items are not registered.
			string category = cache[item.name];
			item.CustomizationPart = category;
			itemsDict.Add(item.name, item);
		}
	}

	public CustomizationItem GetItemPrototypeForID(string id)
	{
		return itemsDict.ContainsKey(id) ? itemsDict[id] : null;
	}
}

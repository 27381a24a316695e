/*
 * The screen for choosing customization items by category for the equipped hero. ShowCategoryView
 * looks up the category's item ids and assigns them to itemButtons in order. Extra buttons are
 * blanked, and Refresh then runs Setup on each button. Buttons call back SetCustomizationItem and
 * RemoveCustomizationItem, which update heroPreview and GameController.SelectedCustomizations with
 * one item per category. ShowBuyCustomizationItemView opens customItemView. currentCategory
 * survives disabling, so the last category reopens.
 */
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;
using UnityEngine;

/// <summary>
/// Class that hands the selecting and viewing of all customizations. Also has direct dependencies to both black market views
/// </summary>
public class CustomizationView : BasicInputReceiver
{
	public CustomizationItemHandler heroPreview;
	public RadioButtonGroup itemPanel;
    
	public GameObject toBeContinuePanel;

	public CustomizationItemView customItemView;

	public MainView mainView;

	public AudioClip[] itemEquippedAudio;
	public ChangeVisibleObjectsWithAnimation backButton;

	/// <summary>
	/// False during base.Start, so any equip made then is silent.
	/// </summary>
	protected bool playEquipAudio;

	public List<CustomizationItemButton> itemButtons = new List<CustomizationItemButton>();
	/// <summary>
	/// The first category shown until ShowCategoryView picks another.
	/// </summary>
	private string currentCategory = "head";

	protected void Awake()
	{
		GatherAllItemButtons();
	}

	protected override void Start()
	{
		playEquipAudio = false;
		base.Start();
		playEquipAudio = true;
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		ShowCategoryView(currentCategory);

		MonsuAnalytics.Instance.OpenedNewView(gameObject.name);

		Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_EnteredCustomizationMenu");

		SceneSingleton<BackButtonManager>.Instance.SetBackButtonAction(BackbuttonClicked);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		SceneSingleton<BackButtonManager>.Instance.RemoveBackButtonAction(BackbuttonClicked);
	}

	private void BackbuttonClicked()
	{
		backButton.ClickButton(true);
	}

	protected void GatherAllItemButtons()
	{
		// Passing true includes inactive children, so groups under hidden panels are initialized
		// too.
		RadioButtonGroup[] radioButtons = GetComponentsInChildren<RadioButtonGroup>(true);

		foreach (RadioButtonGroup radioButtonGroup in radioButtons)
		{
			radioButtonGroup.Initialize();
		}
	}

	public void Refresh()
	{
		foreach (CustomizationItemButton button in itemButtons)
		{
			button.Setup();
		}
	}

	//triggers the view for purchasing with an id
	public void ShowBuyCustomizationItemView(CustomizationItemButton button)
	{
		customItemView.Show(button.customizationItem);
	}
    
	public void SetCustomizationItem(string id)
	{
		GameConfigurationData.CustomizationItemDefinition def = Singleton<GameState>.Instance.ConfigurationData.GetCustomizationItemDefinition(id);
		CustomizationItem customizationItem = CustomizationItemList.Instance.GetItemPrototypeForID(def.prefabID);
		heroPreview.SetCustomizationItemFromPrototype(customizationItem);

		// Keyed by category, so equipping replaces the earlier item in that category.
		Singleton<GameController>.Instance.SelectedCustomizations[def.category] = id;

		if (itemEquippedAudio != null && playEquipAudio)
		{
			UtilityFunctions.OptionalPlayAudio(UtilityFunctions.GetRandomEntryFromList(itemEquippedAudio), false, 1);
		}
	}

	public void RemoveCustomizationItem(string id)
	{
		// Ids that are not selected under any category are ignored.
		if (!Singleton<GameController>.Instance.SelectedCustomizations.ContainsValue(id))
		{
			return;
		}

		GameConfigurationData.CustomizationItemDefinition def = Singleton<GameState>.Instance.ConfigurationData.GetCustomizationItemDefinition(id);
		CustomizationItem customizationItem = CustomizationItemList.Instance.GetItemPrototypeForID(def.prefabID);
		heroPreview.RemoveCustomizationItem(customizationItem.CustomizationPart);
		Singleton<GameController>.Instance.SelectedCustomizations.Remove(def.category);
	}

	public void ShowCategoryView(string category)
	{
		currentCategory = category;

		// Items are looked up by the hero name that heroIdToNameMap gives for the equipped card.
		List<string> catList = Singleton<GameState>.Instance.ConfigurationData.GetCustomizationItemsByPart(MultiHeroHandler.Instance.heroIdToNameMap[Singleton<GameState>.Instance.EquippedCard], category);

		//no items found for config or empty list for given category
		if (catList == null || catList.Count == 0)
		{
			itemPanel.gameObject.SetActive(false);
			toBeContinuePanel.gameObject.SetActive(true);
		}
		else 
		{
			itemPanel.gameObject.SetActive(true);
			toBeContinuePanel.gameObject.SetActive(false);

			// Example: with 8 buttons and 5 items, buttons 0–4 get ids and buttons 5–7 get empty
			// strings, which their Setup treats as unused. Items past the button count are not
			// shown.
			for (int i = 0; i < itemButtons.Count; i++)
			{
				if (i < catList.Count)
				{
					itemButtons[i].customizationItem = catList[i];
				}
				else
				{
					itemButtons[i].customizationItem = string.Empty;
				}
			}
			Refresh();
		}
	}
}

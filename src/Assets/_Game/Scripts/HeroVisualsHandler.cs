/*
 * Keeps the UI hero placed at a target transform and shows booster visuals on it.
 * ShowCurrentActiveBoosters clears the current boosters and then calls ShowBoosters. ShowBoosters
 * builds prototypes for the cards, instantiates them onto mainHero, records them in activeBoosters
 * and attaches the visible ones to a node from GetNodeForBooster. Companion nodes come from
 * heroExternalPositions, which SetExternalVisualPosition fills under "flyingCompanion" and
 * "walkingCompanion". Update copies the target position every frame. ResetCustomizations applies
 * choices through the hero's CustomizationItemHandler.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class handling the visuals of the UI hero.
/// </summary>
public class HeroVisualsHandler : MonoBehaviour
{
	public CharacterUIScript mainHero;
	public BoosterController boosters;
	protected CustomizationItemHandler customization;
	protected Transform heroTargetTransform;

    public MultiHeroHandler multiHeroHandler;

	/// <summary>
	/// Anchor per visuals id; setting the same id again replaces the earlier anchor.
	/// </summary>
	public Dictionary<string, Transform> heroExternalPositions = new Dictionary<string, Transform>();

	void Start()
	{
	}

	/// <summary>
	/// Live boosters keyed by the booster object's name; only ResetBoosterVisuals empties it.
	/// </summary>
	protected Dictionary<string, Booster> activeBoosters = new Dictionary<string, Booster>();

	public void SetVisualsPosition(Transform t)
	{
		heroTargetTransform = t;
		transform.position = t.position;
	}

	public void SetExternalVisualPosition(string visualsId, Transform pos)
	{
		heroExternalPositions[visualsId] = pos;
	}

	public Transform GetExternalPosition(string visualsId)
	{
		// An unregistered id yields null, so companion boosters get a null node unless HeroView
		// registered the anchors first.
		return heroExternalPositions.ContainsKey(visualsId) ? heroExternalPositions[visualsId] : null;
	}

	public void ShowCurrentActiveBoosters(HashSet<CardDefinition> selectedCards = null)
	{
		ResetBoosterVisuals();

		// With no cards passed in, the cards selected in GameController are shown.
		if (UtilityFunctions.IsNull(selectedCards))
		{
			selectedCards = Singleton<GameController>.Instance.SelectedCards;
		}

		ShowBoosters(selectedCards);
	}

	public void ShowBoosters(IEnumerable<CardDefinition> cards)
	{
		Dictionary<string, Booster> tmpBoosters = new Dictionary<string, Booster>();
		foreach (CardDefinition cardDefinition in cards)
		{
			// Dictionary.Add throws if two cards share an ID.
			tmpBoosters.Add(cardDefinition.ID, boosters.GetPrototypeBooster(cardDefinition.PrefabID));
		}

		List<Booster> liveBoosters = boosters.InstantiateBoostersToHero(mainHero.gameObject, tmpBoosters);

		foreach (Booster booster in liveBoosters)
		{
			// Add throws on a repeated name, so boosters must be reset before being shown again.
			// ShowCurrentActiveBoosters does this, but a direct ShowBoosters call does not.
			activeBoosters.Add(booster.name, booster);

			if (booster.IsBoosterVisibleInUI)
			{
				booster.ShowInUI(GetNodeForBooster(booster.BoosterCardId));
			}
		}
	}

	public void ResetCustomizations(Dictionary<string, string> selectedCustomizations = null, bool needReset = false)
	{
		// The handler is looked up once and cached; needReset forces a new lookup on mainHero.
		if (customization == null || needReset)
		{
			customization = mainHero.GetComponent<CustomizationItemHandler>();
		}

		if (UtilityFunctions.IsNull(selectedCustomizations))
		{
			selectedCustomizations = Singleton<GameController>.Instance.SelectedCustomizations;
		}

		customization.SetupCustomizationItemsFromList(selectedCustomizations);
	}

	/// <summary>
	/// Clears all boosters currently used by the UI hero
	/// </summary>
	public void ResetBoosterVisuals()
	{
		foreach (KeyValuePair<string, Booster> kvPair in activeBoosters)
		{
			if (kvPair.Value.IsBoosterVisibleInUI)
			{
				kvPair.Value.HideFromUI(GetNodeForBooster(kvPair.Value.BoosterCardId));
			}

			kvPair.Value.Deactivate();
		}

		activeBoosters.Clear();

		// Turns the hero back on, because GetNodeForBooster hides it for Ultimate cards.
		mainHero.gameObject.SetActive(true);
	}

	protected void Update()
	{
		if (heroTargetTransform == null)
		{
			return;
		}

		transform.position = heroTargetTransform.position;
	}

	protected Transform GetNodeForBooster(string id)
	{
		CardDefinition card = CardDefinitions.GetDefinitionForCardId(id);

		CardDefinition.CardSlot slot = card.Slot;
		Transform mainHeroNode = mainHero.transform;

		// Ultimate cards hide the hero but still anchor to its transform. Flying and Walking slots
		// use the registered companion anchors, and every other slot uses the hero transform.
		if (card.Type == CardDefinition.CardType.Ultimate)
		{
			mainHero.gameObject.SetActive(false);
		}
		else if (slot == CardDefinition.CardSlot.Flying)
		{
			mainHeroNode = GetExternalPosition("flyingCompanion");
		}
		else if (slot == CardDefinition.CardSlot.Walking)
		{
			mainHeroNode = GetExternalPosition("walkingCompanion");
		}

		return mainHeroNode;
	}
}

/*
 * Tracks which hero model is active and swaps it when the equipped card changes. Awake builds a
 * card-to-hero-id map and name-keyed prefab tables, then calls refreshHero, which resolves the
 * equipped card to a hero id and calls switchHero when that id differs from currentHero. Outside
 * the game, switchHero instantiates a menu model; in game, it only sets the controller's default
 * character prefab. changeHero stores a choice, through the server when online, behind the light
 * loading screen.
 */
using Boomlagoon.Monsu.Analytics;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiHeroHandler : SceneSingleton<MultiHeroHandler>
{
	public const string OGRE = "ogre";
	public const string JUGG = "jugg";
	public const string SHADOWFIEND = "shadowfiend";
	public const string PANDA = "panda";
	public const string TINY = "tiny";
	public const string WINDRANGER = "windranger";

	public GameObject[] allHerosPrefabs;
	public GameObject[] allHeroIngamePrefabs;
	protected const string HERO_OGRE_PREFAB = "hero_ogre";
	protected const string HERO_OGRE_INGAME_PREFAB = "hero_ogre_ingame";
	protected const string INGAME_PREFAB_SUFIX = "_ingame";
	protected const string HERO_PREFAB_PREFIX = "hero_";
	protected const string STORE_PREFIX = "customization_view_";

	public CustomizationView allOutfitStores;
	public Dictionary<string, string> heroIdToNameMap;
	public HeroVisualsHandler heroVisualHandler;
	public CustomizationView customizationView;
	public DialogManager dialogManager;
	public ChangeVisibleObjectsWithAnimation storeButton;
	public IngameController ingameController;
	public bool isInGame;

	public string currentHero;

	protected Dictionary<string, GameObject> heroPrefabDict = new Dictionary<string, GameObject>();
	protected Dictionary<string, GameObject> heroIngamePrefabDict = new Dictionary<string, GameObject>();

	protected override void Awake()
	{
		base.Awake();

		//Map Card Ids to Hero ids
		if( heroIdToNameMap == null )
		{
			// The map is built only when none is assigned. Keys are card ids, with the empty key
			// meaning no card; values become prefab names, so 1001 gives jugg, found as hero_jugg
			// or hero_jugg_ingame.
			heroIdToNameMap = new Dictionary<string, string>();
			heroIdToNameMap.Add("" , OGRE);
			heroIdToNameMap.Add("1001" , JUGG);
			heroIdToNameMap.Add("1002" , "sf");
			heroIdToNameMap.Add("1003" , PANDA);
			heroIdToNameMap.Add("1004" , TINY);
			heroIdToNameMap.Add("1005" , WINDRANGER);
		}

		//Map all hero prefabs by name
		heroPrefabDict.Clear();
		foreach( var curHeroPrefab in allHerosPrefabs )
		{
			// Dictionary.Add throws if two prefabs share a name.
			heroPrefabDict.Add(curHeroPrefab.name, curHeroPrefab);
		}
		heroIngamePrefabDict.Clear();
		foreach( var curHeroPrefab in allHeroIngamePrefabs )
		{
			heroIngamePrefabDict.Add(curHeroPrefab.name, curHeroPrefab);
		}
		
		// This runs after both tables are filled, since switching looks prefabs up in them.
		refreshHero();
	}

	public GameObject GetParticularHeroPrototype(string id) 
	{
		if( !isInGame )
		{
			// The ogre uses fixed prefab names; any other id without a matching prefab yields
			// null.
			return (id == OGRE) ? heroPrefabDict[HERO_OGRE_PREFAB] : 
				(heroPrefabDict.ContainsKey(HERO_PREFAB_PREFIX + id)) ? heroPrefabDict[HERO_PREFAB_PREFIX + id] : null;
		}
		else
		{
			return (id == OGRE) ? heroIngamePrefabDict[HERO_OGRE_INGAME_PREFAB] : 
				(heroIngamePrefabDict.ContainsKey(HERO_PREFAB_PREFIX + id + INGAME_PREFAB_SUFIX)) ? heroIngamePrefabDict[HERO_PREFAB_PREFIX + id + INGAME_PREFAB_SUFIX] : null;
		}
	}

	public void refreshHero()
	{
		string newId = string.Empty;
		if( !isInGame )
		{
			// A null or empty card means the ogre; any other card not in heroIdToNameMap makes the
			// indexer throw KeyNotFoundException.
			newId = (string.IsNullOrEmpty(Singleton<GameState>.Instance.EquippedCard)) ? OGRE : heroIdToNameMap[Singleton<GameState>.Instance.EquippedCard];
		}
		else 
		{
			newId = (string.IsNullOrEmpty(Singleton<GameState>.Instance.EquippedCard)) ? OGRE : heroIdToNameMap[Singleton<GameState>.Instance.EquippedCard];
		}

		// Refreshing with an unchanged hero id keeps the current model.
		if( newId != currentHero )
		{
			switchHero(newId);
		}
	}

	public void switchHero(string id)
	{
		//Spawn new hero
		if (!isInGame)
		{
			var test 		= SceneSingleton<MultiHeroHandler>.Instance.GetParticularHeroPrototype(id);
			GameObject newHero	= GameObject.Instantiate(test) as GameObject;
			// The new model is parented before the old main hero is destroyed, and then the
			// handler and outfit preview point at its components.
			UtilityFunctions.SetParentTransformNegatingLocalTransformChanges( heroVisualHandler.transform , newHero.transform );

			//Destroy old hero
			DestroyObject( heroVisualHandler.mainHero.gameObject  );
			heroVisualHandler.ResetBoosterVisuals();

			heroVisualHandler.mainHero = newHero.GetComponent<CharacterUIScript>();
			allOutfitStores.heroPreview = newHero.GetComponent<CustomizationItemHandler>();

			currentHero = id;
			// This runs after currentHero is set and drops any selected cards the equipped card
			// forbids.
			CheckSelectedCards();

			SceneSingletonRequireExisting<MainMenuController>.Instance.ShowView(MainMenuController.UIView.CHARACTER_SELECT , false);
		
		}
		else
		{
			var test 		= SceneSingleton<MultiHeroHandler>.Instance.GetParticularHeroPrototype(id);
			currentHero = id;

			// In game nothing is instantiated; the prototype only becomes the controller's default
			// character.
			ingameController.defaultPlayerCharacter = test.GetComponent<BoostablePlayerCharacter>();
		}
	}

	public void changeHero(string id) 
	{
		if(Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline)
		{
			// Show Loading screen
			Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen();
			// Online, the server changes the hero. On success, refreshHero reads the new equipped
			// card and the dialog closes; the loading screen is hidden either way.
			Singleton<GameController>.Instance.ServerHandler.ChangeAndRefreshHero( id , (success) => {
				if( success )
				{
					refreshHero();
					dialogManager.PopDialog();

				}
				Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen();				
			});
		}
		else
		{
			Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen();
			// Offline, the card is stored locally and applied at once.
			Singleton<GameState>.Instance.EquippedCard = id;
			refreshHero();
			dialogManager.PopDialog();
			Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen();
		}
	}

	private void CheckSelectedCards()
	{
		// The blocked list is keyed by equipped card id. Matches are removed in a second loop so
		// that SelectedCards is not changed while it is being enumerated.
		List<string> blockedCards = Singleton<GameState>.Instance.ConfigurationData.HeroCannotEquipedCards[Singleton<GameState>.Instance.EquippedCard];
		List<CardDefinition> cardsToRemove = new List<CardDefinition>();
		foreach( CardDefinition curEquipedCard in Singleton<GameController>.Instance.SelectedCards )
		{
			if( blockedCards.Contains(curEquipedCard.ID) )
			{
				cardsToRemove.Add(curEquipedCard);
			}
		}

		foreach( CardDefinition curCardToRemove in cardsToRemove )
		{
			Singleton<GameController>.Instance.SelectedCards.Remove(curCardToRemove);
		}
	}
}

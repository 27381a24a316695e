// The main_menu scene as its scene data lays it out: the controller, the views of viewOrder, the dialogs the code
// looks up, and the buttons (named as the player's taps name them); and the prefabs that menu code loads.
using System;
using UnityEngine;

public static class MainMenuScene
{
    // The heroes of MultiHeroHandler's map, as prefab names.
    static readonly string[] Heroes = { "ogre", "jugg", "sf", "panda", "tiny", "windranger" };

    public static void Build()
    {
        GameObject root = Program.Make("main_menu", typeof(MainMenuController), typeof(ViewController));
        MainMenuController menu = root.GetComponent<MainMenuController>();
        menu.viewController = root.GetComponent<ViewController>();
        // what the menu's objects point at only in the run: kept out of the menu, never woken
        GameObject unused = Child(root, "not_in_menu", false);
        Child<IngameController>(unused, "ingame_controller");

        // views, in the order of viewOrder: main view, card collection, hero view with the mission map
        MainView main = Child<MainView>(root, "main_view");
        CardView cards = Child<CardView>(root, "card_view", false);
        HeroView hero = Child<HeroView>(root, "hero_view", false);
        menu.viewOrder = new SwitchableView[] { main, cards, hero };
        main.Controller = menu.viewController;

        // the hero shown in the menu and the heroes to switch to
        HeroVisualsHandler visuals = Child<HeroVisualsHandler>(root, "hero_visuals");
        visuals.mainHero = HeroModel(visuals.gameObject, "hero");
        MultiHeroHandler heroes = Child<MultiHeroHandler>(root, "multi_hero_handler");
        heroes.ingameController = unused.transform.Find("ingame_controller").GetComponent<IngameController>();
        GameObject prototypes = Child(root, "hero_prototypes", false);
        heroes.allHerosPrefabs = Array.ConvertAll(Heroes, id => HeroModel(prototypes, "hero_" + id).gameObject);
        heroes.allHeroIngamePrefabs = new GameObject[0];
        CustomizationView store = Child<CustomizationView>(hero.gameObject, "customization_view");
        heroes.allOutfitStores = store;
        heroes.customizationView = store;
        store.heroPreview = visuals.mainHero.GetComponent<CustomizationItemHandler>();
    }

    public static void RegisterPrefabs()
    {
    }

    // A hero model as the menu shows it.
    static CharacterUIScript HeroModel(GameObject parent, string name)
    {
        CharacterUIScript model = Child<CharacterUIScript>(parent, name);
        model.gameObject.AddComponent<CustomizationItemHandler>();
        return model;
    }

    // A child object; an inactive one waits for the code to show it.
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        if (!active) go.SetActive(false);
        return go;
    }

    static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }
}

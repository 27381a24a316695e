// The main_menu scene as its scene data lays it out: the controller, the views of viewOrder, the dialogs the code
// looks up, and the buttons (named as the player's taps name them); and the prefabs that menu code loads.
using System;
using System.Linq;
using System.Reflection;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// Builds the main_menu scene in code and registers the prefabs that menu code loads. The order of
/// the calls in Build matters: BuildMainView finds the MultiHeroHandler that Build creates earlier,
/// and Build later uses the score screen that BuildMainView sets. Every object is made through
/// Child or Child&lt;T&gt;, so each one is parented under root or under another built object.
/// </summary>
public static class MainMenuScene
{
    // The heroes of MultiHeroHandler's map, as prefab names.
    static readonly string[] Heroes = { "ogre", "jugg", "sf", "panda", "tiny", "windranger" };

    /// <summary>
    /// Creates every object under one root and wires the fields between them. Later steps read
    /// fields set by earlier ones: the store preview needs the main hero's
    /// CustomizationItemHandler, and the score screen continue button needs menu.scoreScreen from
    /// BuildMainView.
    /// </summary>
    public static void Build()
    {
        // Make adds the three components in this order to a single root object, so the controller,
        // the view switcher and the score screen listener share one GameObject.
        GameObject root = Program.Make("main_menu", typeof(MainMenuController), typeof(ViewController), typeof(ShowScoreScreenListener));
        MainMenuController menu = root.GetComponent<MainMenuController>();
        menu.viewController = root.GetComponent<ViewController>();
        // The tag lets code that looks up the main camera by tag find this one; the orthographic
        // size of 5 makes the view ten world units tall.
        Camera camera = Child<Camera>(root, "menu_camera");
        camera.tag = "MainCamera";
        camera.orthographic = true;
        camera.orthographicSize = 5f;
        // what the menu's objects point at only in the run: kept out of the menu, never woken
        GameObject unused = Child(root, "not_in_menu", false);
        // The name must match the transform.Find call below, which fetches this controller for the
        // MultiHeroHandler; the controller sits under an inactive parent, so it stays inactive in
        // the hierarchy.
        Child<IngameController>(unused, "ingame_controller");

        // the icons the menu shows: missions, currencies and card slots, by the names the configuration gives them
        JSONObject client = Config().GetObject("client");
        GameObject icons = Child(root, "icon_prototypes", false);
        // The icon array runs in this order: mission icons, then wallet icons (each entry's string
        // value is the icon name), then one icon per CardSlot member named "card_type_icon_" plus
        // the member name. Every Icon sits under the inactive icon_prototypes node, while the
        // IconsList is on its own active child.
        Child<IconsList>(root, "icons_list").icons = client.GetObject("missionIcons").Concat(client.GetObject("walletIcons")).Select(icon => icon.Value.Str)
            .Concat(Enum.GetNames(typeof(CardDefinition.CardSlot)).Select(slot => "card_type_icon_" + slot))
            .Select(name => Child<Icon>(icons, name)).ToArray();

        // the customization items that the heroes wear, ready before anything shows a hero
        GameObject items = Child(root, "customization_items", false);
        // Makes one CustomizationItem per name in the configuration's customizations array, in
        // array order, under an inactive container. The same names later get HeroParticles prefabs
        // in RegisterPrefabs.
        Child<CustomizationItemList>(root, "customization_item_list").items = Array.ConvertAll(Customizations(), name => Child<CustomizationItem>(items, name));

        // the hero shown in the menu and the heroes to switch to, also ready before a view shows the hero
        HeroVisualsHandler visuals = Child<HeroVisualsHandler>(root, "hero_visuals");
        // HeroModel also adds the CustomizationItemHandler with its four body slots; the store
        // preview below reads that handler, so this line must come first.
        visuals.mainHero = HeroModel(visuals.gameObject, "hero");
        MultiHeroHandler heroes = Child<MultiHeroHandler>(root, "multi_hero_handler");
        // The lookup by name finds the controller created at the start of Build; if that name
        // changes, Find returns null and GetComponent throws.
        heroes.ingameController = unused.transform.Find("ingame_controller").GetComponent<IngameController>();
        GameObject prototypes = Child(root, "hero_prototypes", false);
        // The prototypes follow the order of Heroes, so a hero's index in that array is its index
        // here.
        heroes.allHerosPrefabs = Array.ConvertAll(Heroes, id => HeroModel(prototypes, "hero_" + id).gameObject);
        // Set to an empty array rather than left null.
        heroes.allHeroIngamePrefabs = new GameObject[0];

        // views, in the order of viewOrder: main view, card collection, hero view with the mission map
        MainView main = Child<MainView>(root, "main_view");
        // Only the main view starts active; the card and hero views start inactive until the view
        // controller switches to them.
        CardView cards = Child<CardView>(root, "card_view", false);
        HeroView hero = Child<HeroView>(root, "hero_view", false);
        // The array index is the view's position: 0 for main, 1 for cards, 2 for hero.
        menu.viewOrder = new SwitchableView[] { main, cards, hero };
        main.Controller = menu.viewController;

        // the outfit store: opened from the main view, its item buttons, and the view that buys an item
        CustomizationView store = Child<CustomizationView>(main.gameObject, "customization_view", false);
        // One CustomizationView object fills both handler fields, so they always refer to the same
        // store.
        heroes.allOutfitStores = store;
        heroes.customizationView = store;
        // This works only because HeroModel added the handler to the main hero above.
        store.heroPreview = visuals.mainHero.GetComponent<CustomizationItemHandler>();
        heroes.storeButton = Child<ChangeVisibleObjectsWithAnimation>(main.gameObject, "customization_button");
        // The store button shows the store object without animation, and the back button below
        // hides the same object, so the pair opens and closes it.
        heroes.storeButton.showWithoutAnimationObjects = new[] { store.gameObject };
        store.backButton = Child<ChangeVisibleObjectsWithAnimation>(store.gameObject, "customization_back_button");
        store.backButton.hideWithoutAnimationObjects = new[] { store.gameObject };
        store.itemPanel = Child<RadioButtonGroup>(store.gameObject, "customization_items_panel");
        // Makes four item buttons named customization_item_0 to customization_item_3, added to the
        // store's list in index order.
        for (int i = 0; i < 4; i++)
        {
            store.itemButtons.Add(Child<CustomizationItemButton>(store.itemPanel.gameObject, "customization_item_" + i));
        }
        // ToArray copies the list at this point, so the radio group holds exactly the four buttons
        // added above; buttons added to itemButtons later would not be in the group.
        store.itemPanel.buttonsInRadioGroup = store.itemButtons.ToArray();
        store.customItemView = Child<CustomizationItemView>(store.gameObject, "customization_item_view", false);
        // The buy button is a child of the inactive item view, so it stays hidden until that view
        // is shown.
        store.customItemView.buyButton = Child<BasicUIButton>(store.customItemView.gameObject, "customization_buy_button");

        // BuildMainView must run before the score screen lines below, because it sets
        // menu.scoreScreen; BuildMainView in turn needs the MultiHeroHandler created above.
        BuildCardView(root, cards);
        BuildMainView(root, menu, main);
        BuildShops(root, menu, main);

        // the menu's tutorial sequences; the manager starts each when the one before it is done
        GameObject tutorials = Child(root, "tutorial_sequences");
        // Each of the fourteen types gets its own child named after the type, and AddComponent's
        // result is cast to CustomSequence, which throws if a listed type does not derive from it.
        // The register keeps them in the order listed.
        tutorials.AddComponent<CustomSequenceRegister>().sequences = Array.ConvertAll(new[] {
            typeof(FirstRunDoneResultSequence), typeof(WeeklyMissionTutorialStart), typeof(OpenWeeklyTournamentCardRewardsTutorialSequence),
            typeof(TutorialSequenceEquipCard), typeof(TutorialSequenceBuyCards), typeof(TutorialSequenceEquipCard2), typeof(TutorialSequenceConsumables),
            typeof(TutorialSequenceUpgradeResult), typeof(TutorialSequenceFirstBonusMissionBegin), typeof(TutorialSequenceFirstBonusMissionCompleted),
            typeof(TutorialSequenceIntroduceEvolve), typeof(TutorialSequenceEvolvePossible), typeof(TutorialSequenceUpgradeCard), typeof(TutorialSequenceUpgradeEvolveCard) },
            type => (CustomSequence)Child(tutorials, type.Name).AddComponent(type));
        // menu.scoreScreen was set by BuildMainView; without that call it would be null here.
        menu.scoreScreen.continueButton = Child<BasicUIButton>(menu.scoreScreen.gameObject, "score_screen_continue_button");
        // The first-run result sequence and the score screen share one continue button object;
        // GetComponentInChildren finds the sequence under the active tutorials node built just
        // above.
        tutorials.GetComponentInChildren<FirstRunDoneResultSequence>().continueButton = menu.scoreScreen.continueButton;
    }

    // The main view's buttons and the dialogs they open; the dialogs that the controller opens.
    static void BuildMainView(GameObject root, MainMenuController menu, MainView main)
    {
        // Buttons go under the main view, and dialogs go under root through Dialog, which leaves
        // them inactive.
        GameObject view = main.gameObject;
        main.cardShopButton = Child<BasicUIButton>(view, "card_shop_button");
        main.cardMatrixLayoutButton = Child<BasicUIButton>(view, "card_collection_button");
        main.settingsButton = Child<ToggleAnimationsAndIndicatorsButton>(view, "animations_button");
        // The clips carry only a name, which is how the settings toggle's open and close
        // animations are identified.
        main.settingsButton.onEnableAnimation = new AnimationClip { name = "settings_open" };
        main.settingsButton.onDisableAnimation = new AnimationClip { name = "settings_close" };
        // The audio button is not stored in any field; it exists so its own component handles
        // taps.
        Child<ToggleAudioButton>(view, "audio_button");
        main.ClassicPlay = Child<MenuPlayButton>(view, "classic_play_button");
        main.MissionPlay = Child<MenuPlayButton>(view, "mission_play_button");
        main.ExercisePlay = Child<MenuPlayButton>(view, "exercise_play_button");
        main.OfflinePlay = Child<MenuPlayButton>(view, "offline_play_button");
        main.heroChooseButton = Child<BasicUIButton>(view, "hero_choose_button");
        main.heroChooseDialog = Dialog<BasicDialog>(root, "hero_choose_dialog");
        // a button for each hero, wired as the scene wires a button's click: it changes to the hero of that name's card id
        MultiHeroHandler heroes = root.GetComponentInChildren<MultiHeroHandler>();
        foreach (string name in Heroes)
        {
            // Each button looks up, in the hero id map, the first key whose value equals its hero
            // name, and changes to that hero. First throws if no entry has that name. Since C# 5,
            // the foreach variable is fresh on each pass, so each lambda keeps its own name.
            Child<BasicUIButton>(main.heroChooseDialog.gameObject, "hero_choose_" + name).InputReceiverClickedListeners +=
                button => heroes.changeHero(heroes.heroIdToNameMap.First(hero => hero.Value == name).Key);
        }
        main.BlackMarketButton = Child<BasicUIButton>(view, "black_market_button");
        main.SigninButton = Child<GrayOnDisableButton>(view, "signin_button");
        // Builds the nested anime_parent and notification_indicator_2 under the sign-in button;
        // neither is stored, so code can reach them only by walking or finding the hierarchy.
        Child(Child(main.SigninButton.gameObject, "anime_parent"), "notification_indicator_2");
        main.SigninDialog = Dialog<BasicDialog>(root, "signin_dialog");
        main.MonthCardButton = Child<GrayOnDisableButton>(view, "month_card_button");
        main.MonthCardDialog = Dialog<BasicDialog>(root, "month_card_dialog");
        main.OnSaleButton = Child<GrayOnDisableButton>(view, "on_sale_button");
        main.AboutButton = Child<BasicUIButton>(view, "about_button");
        main.AboutDialog = Dialog<BasicDialog>(root, "about_dialog");
        main.MoreGameButton = Child<BasicUIButton>(view, "more_games_button");

        menu.consumablesDialog = Dialog<ConsumablesDialog>(root, "consumables_dialog");
        menu.classicConsumablesDialog = Dialog<ConsumablesDialog>(root, "classic_consumables_dialog");
        // Both consumables dialogs name their play button "playButton"; the names repeat, but the
        // parents differ.
        menu.consumablesDialog.playButton = Child<BasicUIButton>(menu.consumablesDialog.gameObject, "playButton");
        menu.classicConsumablesDialog.playButton = Child<BasicUIButton>(menu.classicConsumablesDialog.gameObject, "playButton");
        // The field holds a name, not a reference, and the dialog is created under that same name
        // next, so code can find it by name. The string and the object name must stay the same.
        menu.closeDialog = "close_dialog";
        Dialog<GenericChoiceDialog>(root, menu.closeDialog);
        menu.facebookBindChoiceDialog = Dialog<GenericChoiceDialog>(root, "bind_choice_dialog");
        menu.NoticeDialog = Dialog<BasicDialog>(root, "notice_dialog");
        menu.unlockClassicModeDialog = Dialog<BasicDialog>(root, "unlock_classic_dialog");
        menu.notEnoughHeartsDialog = Dialog<NotEnoughHeartsDialog>(root, "not_enough_hearts_dialog");
        NotEnoughHeartsDialog hearts = menu.notEnoughHeartsDialog;
        // The buy button's shop logic is a child of the hearts dialog itself, separate from the
        // currency shop's logic.
        hearts.buyHeartsButton = Child<ShopBuyButton>(hearts.gameObject, "buy_hearts_button");
        hearts.buyHeartsButton.shop = Child<CurrencyShopLogic>(hearts.gameObject, "hearts_shop_logic");
        hearts.watchAdButton = Child<BasicUIButton>(hearts.gameObject, "heart_ad_button");
        // Three buttons named heart_drag_small_button, heart_drag_medium_button and
        // heart_drag_big_button, kept in the order small, medium, big.
        hearts.heartDragButtons = Array.ConvertAll(new[] { "small", "medium", "big" }, size => Child<BasicUIButton>(hearts.gameObject, "heart_drag_" + size + "_button"));
        AskHeartsDialog ask = Dialog<AskHeartsDialog>(root, "ask_hearts_dialog");
        // The ask button sits inside the not-enough-hearts dialog but opens the separate ask
        // dialog under root.
        Child<RequestHeartsButton>(hearts.gameObject, "ask_hearts_button").askHeartsDialog = ask;
        ask.friendList = Child<AskForHeartsFriendList>(ask.gameObject, "ask_hearts_friends");
        // The friend entry is an inactive, draggable prototype that the friend list copies.
        ask.friendList.entryPrototype = ListEntry<PlayerListEntry>(ask.friendList.gameObject, "ask_hearts_friend");
        menu.compensateDialog = Dialog<CompensateCoinsWithGemsDialog>(root, "compensate_dialog");
        menu.tournamentEndScreen = Dialog<WeeklyTournamentEndDialog>(root, "tournament_end_dialog");
        // Set here and read back in Build, and BuildMissionMap on the next line builds into this
        // object.
        menu.scoreScreen = Dialog<ScoreScreen>(root, "score_screen");
        // Not stored; the score screen is left to find this view among its children.
        Child<ScoreScreenUpgradeView>(menu.scoreScreen.gameObject, "score_screen_upgrade_view");
        BuildMissionMap(root, menu.scoreScreen);
        menu.tipDialog = Dialog<TipDialog>(root, "tip_dialog");
        menu.tutorialLayer = Dialog<TutorialLayerUI>(root, "tutorial_layer");
    }

    // The score screen's mission part: the map of the missions, with its pieces of five missions, and the claim button.
    static void BuildMissionMap(GameObject root, ScoreScreen score)
    {
        // The mission done UI and its view both start inactive, so the map is hidden until the
        // score screen shows it.
        score.weeklyMissionUI = Child<WeeklyMissionDoneUI>(score.gameObject, "score_screen_mission_done", false);
        ScoreScreenWeeklyMissionView view = Child<ScoreScreenWeeklyMissionView>(score.weeklyMissionUI.gameObject, "score_screen_mission_view", false);
        score.weeklyMissionUI.scoreScreenMissionView = view;
        view.claimButton = Child<ScoreScreenClaimRewardButton>(view.gameObject, "mission_claim_button");
        view.missionMap = Child<MissionMap>(view.gameObject, "mission_map");
        view.missionMap.mapBackground = Child(view.missionMap.gameObject, "mission_map_background");
        // The map background gets a MeshRenderer as its only component besides the transform.
        view.missionMap.mapBackground.AddComponent<MeshRenderer>();
        GameObject prototypes = Child(root, "mission_map_prototypes", false);
        // The piece is a prototype under an inactive node; the single-entry array below makes it
        // the only piece the map copies.
        MissionMapPiece piece = Child<MissionMapPiece>(prototypes, "mission_map_piece");
        // new int[5] gives only the count: five spot transforms, all named mission_spot, so the
        // name alone does not tell them apart; the road arrays below work the same way.
        piece.missionIndicatorPositions = Array.ConvertAll(new int[5], i => Child(piece.gameObject, "mission_spot").transform);
        piece.greenRoadPieces = Array.ConvertAll(new int[5], i => Child(piece.gameObject, "road_done"));
        piece.brownRoadPieces = Array.ConvertAll(new int[5], i => Child(piece.gameObject, "road_ahead"));
        piece.entryPrototype = Child<MissionMapEntry>(prototypes, "mission_map_entry");
        view.missionMap.mapPiecePrototypes = new[] { piece };
    }

    // The shops: card packs, currencies, the black market and the sell market, and the not enough gems dialogs.
    static void BuildShops(GameObject root, MainMenuController menu, MainView main)
    {
        CardShop cardShop = Dialog<CardShop>(root, "card_shop");
        // Makes one buy button per CardPackType value, named from the lowercased member name (a
        // member X gives buy_pack_x), and stores both the pack and its purchase type as
        // CardBuyLogic maps it.
        foreach (CardShop.CardPackType pack in Enum.GetValues(typeof(CardShop.CardPackType)))
        {
            BuyCardPackButton button = Child<BuyCardPackButton>(cardShop.gameObject, "buy_pack_" + pack.ToString().ToLower());
            button.cardPack = pack;
            button.type = CardBuyLogic.CardPackToPurchaseType(pack);
        }
        CardPackBoughtSequence bought = Child<CardPackBoughtSequence>(cardShop.gameObject, "card_pack_sequence");
        // The purchased node starts inactive, and the text animation lives under it, so the
        // animation is shown only when the node is.
        bought.packPurchasedNode = Child(bought.gameObject, "pack_purchased", false);
        bought.showpackTextAnimation = Child<Animation>(bought.packPurchasedNode, "pack_text_animation");
        bought.showpackTextAnimation.clip = new AnimationClip { name = "pack_text" };
        // the cards coming out of a pack, a black market good or an evolve: spots for up to five cards
        NewCardsSequence newCards = Child<NewCardsSequence>(root, "new_cards_sequence");
        // The one-or-three array has five spots and the two-card array has two, all of them direct
        // children of the sequence object.
        newCards.cardPositionOneOrThreeCards = Array.ConvertAll(new int[5], i => Child(newCards.gameObject, "card_spot").transform);
        newCards.cardPositionTwoCards = Array.ConvertAll(new int[2], i => Child(newCards.gameObject, "card_spot_of_two").transform);
        // an unopened card: a layer to tap open for each rarity step up to epic
        GameObject unopened = Child(root, "unopened_card_prototypes", false);
        // UnopenedCard also builds three state layers on each prototype; the three prototypes
        // differ only in name and in the field they fill.
        newCards.unopenedCardPrototypeCommonRareEpic = UnopenedCard(unopened, "unopened_card");
        newCards.unopenedCardPrototypeLegendary = UnopenedCard(unopened, "unopened_card_legendary");
        newCards.unopenedCardPrototypeUltimate = UnopenedCard(unopened, "unopened_card_ultimate");

        // The currency shop has its own CurrencyShopLogic child, apart from the hearts dialog's
        // logic.
        menu.currencyShop = Dialog<CurrencyShop>(root, "currency_shop");
        menu.currencyShop.shopLogic = Child<CurrencyShopLogic>(menu.currencyShop.gameObject, "shop_logic");
        // Makes nine buttons named "buy_" plus the enum member name, for example
        // PurchaseType.coinsSmall gives buy_coinsSmall, in the order listed: coins, then gems,
        // then the month card.
        menu.currencyShop.buyButtons = Array.ConvertAll(new[] { PurchaseType.coinsSmall, PurchaseType.coinsMedium, PurchaseType.coinsBig, PurchaseType.coinsHuge,
            PurchaseType.gemSmall, PurchaseType.gemMedium, PurchaseType.gemBig, PurchaseType.gemHuge, PurchaseType.MonthCard }, type =>
        {
            ShopBuyButton button = Child<ShopBuyButton>(menu.currencyShop.gameObject, "buy_" + type);
            button.type = type;
            return button;
        });
        // Fills the particle counts through reflection; see PurchaseParticles.
        PurchaseParticles(root);
        menu.newNotEnoughGems = Dialog<NewNotEnoughGemDialog>(root, "new_not_enough_gems_dialog");
        menu.notEnoughGems = Dialog<NotEnoughGemsDialog>(root, "not_enough_gems_dialog");
        menu.genericErrorDialog = Dialog<GenericOkButtonDialog>(root, "error_dialog");

        BlackMarketDialog blackMarket = Dialog<BlackMarketDialog>(root, "black_market_dialog");
        main.BlackMarketdialog = blackMarket;
        blackMarket.RefreshButton = Child<GrayOnDisableButton>(blackMarket.gameObject, "black_market_refresh_button");
        // As with close_dialog, the field holds the prompt's object name, and the prompt is
        // created under that name next.
        blackMarket.refreshPrompt = "black_market_refresh_prompt";
        RefreshPrompt prompt = Dialog<RefreshPrompt>(root, blackMarket.refreshPrompt);
        prompt.acceptButton = Child<GrayOnDisableButton>(prompt.gameObject, "black_market_refresh_accept_button");
        BlackMarketListManager goods = Child<BlackMarketListManager>(blackMarket.gameObject, "black_market_list");
        // The buy button is added to the prototype so that every copied entry carries its own
        // button.
        goods.entryPrototype = ListEntry<BlackMarketObjectEntry>(goods.gameObject, "black_market_good");
        goods.entryPrototype.buyButton = Child<GrayOnDisableButton>(goods.entryPrototype.gameObject, "black_market_buy_button");

        // The main view refers to the sale dialog by this name, and the BasicDialog is created
        // under the same string.
        main.OnSaleDialog = "on_sale_dialog";
        BasicDialog onSale = Dialog<BasicDialog>(root, main.OnSaleDialog);
        onSaleListManager sale = Child<onSaleListManager>(onSale.gameObject, "on_sale_list");
        sale.entryPrototype = ListEntry<onSaleObjectEntry>(sale.gameObject, "on_sale_good");
        sale.entryPrototype.buyButton = Child<GrayOnDisableButton>(sale.entryPrototype.gameObject, "on_sale_buy_button");
    }

    // The particles that the shops play on a purchase, with the count of particles of each purchase type.
    static void PurchaseParticles(GameObject root)
    {
        // The count list is a non-public instance field whose element type is not used by name
        // here, so reflection reads it and builds the array.
        PurchaseParticleLogic particles = Child<PurchaseParticleLogic>(root, "purchase_particles");
        FieldInfo list = typeof(PurchaseParticleLogic).GetField("purchaseTypeParticleCountList", BindingFlags.Instance | BindingFlags.NonPublic);
        // The element type comes from the field's array type; if the field were not an array,
        // GetElementType would give null and CreateInstance would throw.
        Type pairType = list.FieldType.GetElementType();
        PurchaseType[] types = (PurchaseType[])Enum.GetValues(typeof(PurchaseType));
        // One entry per PurchaseType value, in enum order, so every purchase type has a count.
        Array pairs = Array.CreateInstance(pairType, types.Length);
        for (int i = 0; i < types.Length; i++)
        {
            // The true argument lets Activator use a non-public parameterless constructor.
            object pair = Activator.CreateInstance(pairType, true);
            // GetField returns null when a field of that name is missing, so a rename of
            // purchaseType or particleCount makes SetValue throw here.
            pairType.GetField("purchaseType").SetValue(pair, types[i]);
            // Every purchase type gets the same count of 20 particles.
            pairType.GetField("particleCount").SetValue(pair, 20);
            pairs.SetValue(pair, i);
        }
        // The built array replaces whatever the field held before.
        list.SetValue(particles, pairs);
    }

    /// <summary>
    /// Makes an unopened card with three UnopenedCardState children as its states, in array order.
    /// </summary>
    static UnopenedCard UnopenedCard(GameObject parent, string name)
    {
        UnopenedCard card = Child<UnopenedCard>(parent, name);
        card.states = Array.ConvertAll(new int[3], i => Child<UnopenedCardState>(card.gameObject, "layer_" + i));
        return card;
    }

    // The prototype of a list's entries: the list copies it for each entry and drags it.
    static T ListEntry<T>(GameObject list, string name) where T : Component
    {
        // The prototype starts inactive, so only the list's copies take part in the scene.
        T entry = Child<T>(list, name, false);
        entry.gameObject.AddComponent<SpringyListDraggableObject>();
        return entry;
    }

    // A dialog waits, inactive, until it is pushed.
    static T Dialog<T>(GameObject root, string name) where T : Component
    {
        // Every dialog is a direct child of root and starts inactive, whatever T is.
        return Child<T>(root, name, false);
    }

    // The card collection: its two layouts and the card prefabs it copies, one front and back per card type.
    static void BuildCardView(GameObject root, CardView view)
    {
        // The card prefabs sit under an inactive node, so they serve only as sources for copies.
        GameObject prefabs = Child(root, "card_prefabs", false);
        CardPrefabsList list = Child<CardPrefabsList>(root, "card_prefab_list");
        // Makes one entry per CardType: the front is a Card that is evolvable when the type is
        // Legendary or any member declared after it, and the back is a bare UnopenedCard named
        // card_back_ plus the type.
        list.prefabs = Array.ConvertAll((CardDefinition.CardType[])Enum.GetValues(typeof(CardDefinition.CardType)), type => new CardPrefabsList.CardPrefab
        {
            type = type,
            cardFrontSide = Card(prefabs, "card_" + type, type >= CardDefinition.CardType.Legendary).gameObject,
            cardBackSide = Child<UnopenedCard>(prefabs, "card_back_" + type).gameObject,
        });
        view.cardPrefabList = list;
        Child<CardMaterialList>(root, "card_materials");
        view.zoomedLayout = Child<CardViewListCardLayout>(view.gameObject, "list_layout", false);
        // The single SwipeHelper sits on the layout object itself; Program.Swipe walks up from a
        // card to its parents, so cards in this layout are swiped through it.
        view.zoomedLayout.swipeHelpers = new[] { view.zoomedLayout.gameObject.AddComponent<SwipeHelper>() };
        GameObject indicator = Child(prefabs, "card_type_indicator");
        Child(indicator, "type_icon_pos");
        ((CardViewListCardLayout)view.zoomedLayout).cardTypeIndicator = indicator;
        Child<SwitchLayoutButton>(view.gameObject, "switch_layout_button").cardView = view;
        // a slot for each card slot type, swiped down to unequip its card
        view.slots = Array.ConvertAll((CardDefinition.CardSlot[])Enum.GetValues(typeof(CardDefinition.CardSlot)), type =>
        {
            // Makes one slot per CardSlot member, named card_slot_ plus the member; each slot has
            // its own SwipeHelper, so Swipe finds it on the slot and not on a parent.
            SelectedCardSlot slot = Child<SelectedCardSlot>(view.gameObject, "card_slot_" + type);
            slot.view = view;
            slot.slot = type;
            slot.swipeHelper = slot.gameObject.AddComponent<SwipeHelper>();
            // The equipped node starts inactive and the empty node active, so a slot first shows
            // as empty.
            slot.equippedCardSlot = Child(slot.gameObject, "slot_equipped", false);
            slot.unequippedCardSlot = Child(slot.gameObject, "slot_empty");
            return slot;
        });
        view.collectionLayout = Child<CardViewMatrixCardLayout>(view.gameObject, "matrix_layout", false);
        // The not-found and in-use placeholders are plain cards, while the legendary and ultimate
        // slot cards below get EvolvableCardInfo.
        view.notFoundUseless = Card(prefabs, "not_found_useless", false);
        view.notFoundCommon = Card(prefabs, "not_found_common", false);
        view.notFoundRare = Card(prefabs, "not_found_rare", false);
        view.notFoundEpic = Card(prefabs, "not_found_epic", false);
        view.inUseCard = Card(prefabs, "card_in_use", false);
        view.legendarySlotClosed = Card(prefabs, "legendary_slot_closed", true);
        view.legendarySlotOpen = Card(prefabs, "legendary_slot_open", true);
        view.legendarySlotHidden = Card(prefabs, "legendary_slot_hidden", true);
        view.ultimateSlotClosed = Card(prefabs, "ultimate_slot_closed", true);
        view.ultimateSlotOpen = Card(prefabs, "ultimate_slot_open", true);
        view.ultimateSlotHidden = Card(prefabs, "ultimate_slot_hidden", true);

        // the dialogs of the card slots: unlock, evolve (with the upgrade of the cards it needs) and level up
        view.cardSlotLocked = Dialog<CardSlotLockedDialog>(root, "card_slot_locked_dialog");
        view.cardSlotLocked.lockedContent = Child<CardSlotLockedDialogContent>(view.cardSlotLocked.gameObject, "slot_locked_content");
        view.cardSlotLocked.lockedContent.openInstantly = Child<BasicUIButton>(view.cardSlotLocked.lockedContent.gameObject, "slot_open_instantly_button");
        view.cardSlotLocked.readyToOpenContent = Child<CardSlotReadyToBeOpenedContent>(view.cardSlotLocked.gameObject, "slot_ready_content");
        view.cardSlotLocked.readyToOpenContent.openSlotButton = Child<BasicUIButton>(view.cardSlotLocked.readyToOpenContent.gameObject, "slot_open_button");
        view.cardEvolveDialog = Dialog<CardEvolveDialog>(root, "card_evolve_dialog");
        view.cardEvolveDialog.evolveButton = Child<BasicUIButton>(view.cardEvolveDialog.gameObject, "evolve_button");
        view.cardEvolveDialog.evolveAnimation = new AnimationClip { name = "evolve" };
        // A fixed three prerequisites, made in index order with matching names:
        // evolve_prerequisite_0 holds evolve_upgrade_button_0, and so on up to 2.
        view.cardEvolveDialog.prequisites = new CardEvolvePrequisiteUI[3];
        for (int i = 0; i < view.cardEvolveDialog.prequisites.Length; i++)
        {
            CardEvolvePrequisiteUI prerequisite = Child<CardEvolvePrequisiteUI>(view.cardEvolveDialog.gameObject, "evolve_prerequisite_" + i);
            prerequisite.upgradeButton = Child<BasicUIButton>(prerequisite.gameObject, "evolve_upgrade_button_" + i);
            view.cardEvolveDialog.prequisites[i] = prerequisite;
        }
        // The level-up dialog is a separate dialog under root, not a child of the card view.
        view.legendaryUltimateUpgradeDialog = Dialog<LegendaryAndUltimateUpgradeDialog>(root, "card_level_up_dialog");
    }

    // A card as the layouts show it: its info and the input receiver that reports taps on it.
    static CardUIEntry Card(GameObject parent, string name, bool evolvable)
    {
        // The card object is active; it is hidden only through an inactive parent such as
        // card_prefabs.
        GameObject card = Child(parent, name);
        // A box centred on the object, 2 wide, 3 tall and 0.1 deep.
        card.AddComponent<BoundingBox>().bounds = new Bounds(Vector3.zero, new Vector3(2f, 3f, 0.1f));
        if (evolvable) card.AddComponent<EvolvableCardInfo>();
        else card.AddComponent<BasicCardInfo>();
        // Only one of the two info components is added, and the CardUIEntry is added after it on
        // the same object.
        return card.AddComponent<CardUIEntry>();
    }

    // The Resources prefabs of the menu: the black market's and sell market's slots and icons, and the
    // customization items, one for each good and customization that the game's configuration names.
    public static void RegisterPrefabs()
    {
        // Seven fixed paths under BlackMarket and OnSale; Prefab names each object after its
        // path's last part, for example BlackMarket/COINS gives COINS.
        foreach (string path in new[] { "BlackMarket/BlackMarketSlot", "BlackMarket/BlackMarketHeroSlot", "BlackMarket/COINS", "BlackMarket/GEMS",
            "OnSale/bottom_suit", "OnSale/DiscountSlotDes", "OnSale/HalfPriceSlotDes" })
        {
            Prefab(path);
        }
        // Registers a prefab per black market item, by the item's icon string, so a good's icon
        // can be loaded from BlackMarket/.
        foreach (JSONValue good in Config().GetObject("blackMarket").GetArray("items"))
        {
            Prefab("BlackMarket/" + good.Obj.GetString("icon"));
        }
        // Each customization gets two prefabs: a plain object under BlackMarket/, and under
        // HeroParticles/ a root object carrying a CustomizationItem named after the customization.
        foreach (string name in Customizations())
        {
            Prefab("BlackMarket/" + name);
            Resources.Prefabs["HeroParticles/" + name] = () => Program.Make(name, typeof(CustomizationItem));
        }
    }

    static JSONObject Config()
    {
        // Loads and parses the configuration text on every call, so each caller gets its own
        // parsed object.
        return JSONObject.Parse(Resources.Load<TextAsset>("DorreRioConfig").text);
    }

    static string[] Customizations()
    {
        // Takes the name field of every object in the customizations array, keeping its order;
        // Build and RegisterPrefabs both depend on this order matching.
        return Config().GetArray("customizations").Select(item => item.Obj.GetString("name")).ToArray();
    }

    static void Prefab(string path)
    {
        // The object gets the text after the first slash: "OnSale/bottom_suit" gives
        // "bottom_suit". With no slash, IndexOf returns -1, so Substring(0) keeps the whole path.
        Resources.Prefabs[path] = () => new GameObject(path.Substring(path.IndexOf('/') + 1));
    }

    // A hero model as the menu shows it, with the slots that customization items and carried weapons attach to.
    static CharacterUIScript HeroModel(GameObject parent, string name)
    {
        CharacterUIScript model = Child<CharacterUIScript>(parent, name);
        // The four slots are always made in the order head, body, arms, feet, as direct children
        // of the model.
        model.gameObject.AddComponent<CustomizationItemHandler>().customizationSlotsList = Array.ConvertAll(new[] { "head", "body", "arms", "feet" }, slot => Child(model.gameObject, slot));
        return model;
    }

    // A child object; an inactive one waits for the code to show it.
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        // Each call makes a new object, so the same name under one parent gives siblings with the
        // same name.
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        // An inactive object also keeps its children inactive in the hierarchy, which is how the
        // prototype and dialog nodes hide what they hold.
        if (!active) go.SetActive(false);
        return go;
    }

    static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        // The component goes on the new child, not on the parent, and is returned for wiring.
        return Child(parent, name, active).AddComponent<T>();
    }
}

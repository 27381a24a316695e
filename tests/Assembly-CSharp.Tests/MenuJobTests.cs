/*
 * Tests menu jobs by tapping named objects through Program.Tap and stepping frames until the
 * client state or the dialog stack shows the answer. Fresh sets the server balances and resyncs,
 * so each test starts on a new main menu. Shown waits until an object exists, then runs one more
 * frame before the object is used. Some tests set private refresh times of the market managers by
 * reflection to force a refresh. Tests that leave server state behind (the month card, tutorial
 * marks, a started run) undo it in finally blocks or with a resync.
 */
using System.Linq;
using Server.Functions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Menu jobs started at their buttons in the main_menu scene: the tap reaches the request, and the view shows the answer.
[Collection("Game")]
public class MenuJobTests
{
    private static MainMenuController Menu { get { return MainMenuController.Instance; } }

    // Taps the named button as the player does.
    internal static void Tap(string button)
    {
        // Program.Tap answers false when it finds no tappable object of that name; the failure
        // message then names the button.
        Assert.True(Program.Tap(button), "no button " + button);
    }

    // Waits until the named object is shown.
    internal static GameObject Shown(string name)
    {
        Assert.True(GameFixture.RunUntil(() => GameObject.Find(name) != null), name + " is not shown");
        // One more frame, so objects shown this frame have run their start-up before the test uses
        // them.
        PlayerLoop.Step();
        return GameObject.Find(name);
    }

    // A fresh main menu on a player with these balances, its objects started.
    internal static void Fresh(double coins = 0, double gems = 0)
    {
        JobSteps.SetBalance(coins, gems);
        // Five frames after the resync, so the menu's objects have started.
        PlayerLoop.Run(5);
    }

    internal static bool IsOpen(string dialog)
    {
        // Looks the name up in the view controller's dialog stack, not in the scene.
        return Menu.viewController.IsDialogAlreadyInStack(dialog);
    }

    [Fact]
    public void CardPackButtonBuysThePackAndShowsItsCards()
    {
        Fresh(2000, 0);
        // Sums count plus level over all owned cards, so each card of the pack adds one whether it
        // arrives as a new card or as a level.
        int owned = JobSteps.State.OwnedCards.GetOwnedCardIds().Sum(id => JobSteps.State.GetCardCount(id) + JobSteps.State.GetCardLevel(id));

        Tap("card_shop_button");
        Shown("card_shop");
        Tap("buy_pack_common");

        // From 2000 coins to 0: the common pack costs all 2000, and the sum must grow by 3.
        Assert.True(GameFixture.RunUntil(() => JobSteps.Coins == 0));
        Assert.Equal(owned + 3, JobSteps.State.OwnedCards.GetOwnedCardIds().Sum(id => JobSteps.State.GetCardCount(id) + JobSteps.State.GetCardLevel(id)));
        Shown("pack_purchased");
    }

    [Fact]
    public void CoinsButtonBuysCoinsWithGems()
    {
        Fresh(0, 10);
        // The currency shop is pushed directly, not reached through a menu button.
        Menu.viewController.PushDialog(Menu.currencyShop);
        Shown("buy_coinsSmall");

        Tap("buy_coinsSmall");

        // 10 gems buy coinsSmall: 2000 coins in, 0 gems left.
        Assert.True(GameFixture.RunUntil(() => JobSteps.Coins == 2000));
        Assert.Equal(0, JobSteps.Gems);
    }

    [Fact]
    public void PurchaseWithoutEnoughGemsOpensTheNotEnoughGemsDialog()
    {
        Fresh(0, 0);
        Menu.viewController.PushDialog(Menu.currencyShop);
        Shown("buy_coinsSmall");

        Tap("buy_coinsSmall");

        // Either of the two not-enough-gems dialogs counts, and no coins may arrive.
        Assert.True(GameFixture.RunUntil(() => IsOpen(Menu.newNotEnoughGems.name) || IsOpen(Menu.notEnoughGems.name)));
        Assert.Equal(0, JobSteps.Coins);
    }

    [Fact]
    public void BlackMarketButtonShowsTheGoodsAndItsBuyButtonBuysOne()
    {
        Fresh(100000, 1000);
        Tap("black_market_button");
        Shown("black_market_dialog");
        int coins = JobSteps.Coins, gems = JobSteps.Gems;

        Tap("black_market_buy_button");

        // A change in either balance means the purchase went through; the bought good's button
        // must then have its input turned off.
        Assert.True(GameFixture.RunUntil(() => JobSteps.Coins != coins || JobSteps.Gems != gems));
        Assert.False(GameObject.Find("black_market_buy_button").GetComponent<GrayOnDisableButton>().InputEnabled);
    }

    [Fact]
    public void BlackMarketRefreshButtonRefreshesForGems()
    {
        Fresh(0, 100);
        // a new day: the day's refreshes are back
        typeof(BlackMarketManager).GetField("lastRefreshTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(BlackMarketManager.Instance, System.DateTime.MinValue);
        Tap("black_market_button");
        Shown("black_market_dialog");
        // Read before refreshing: one accepted refresh must take one from the times left and the
        // cost from the 100 gems.
        int times = JobSteps.State.ConfigurationData.RefreshTimes;
        int cost = JobSteps.State.ConfigurationData.RefreshCost;

        Tap("black_market_refresh_button");
        Shown("black_market_refresh_prompt");
        Tap("black_market_refresh_accept_button");

        Assert.True(GameFixture.RunUntil(() => !IsOpen("black_market_refresh_prompt")));
        Assert.Equal(times - 1, JobSteps.State.ConfigurationData.RefreshTimes);
        Assert.Equal(100 - cost, JobSteps.Gems);
    }

    [Fact]
    public void SellMarketButtonShowsTheGoodsAndItsBuyButtonBuysOne()
    {
        // a new week: the week's goods are on sale
        typeof(SellMarketManager).GetField("lastRefreshTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(SellMarketManager.Instance, new System.DateTime(2000, 1, 1));
        // Runs the weekly refresh check against the old time set above, before Fresh resyncs the
        // client.
        SellMarketManager.Instance.CheckRefreshTimesRefreshTime();
        Fresh(0, 100);
        Tap("on_sale_button");
        Shown("on_sale_dialog");

        // Index of the first gem good not yet bought. The button at the same index in the dialog's
        // list is renamed so Tap can find it. If there is no such good, FindIndex gives -1 and the
        // array index throws.
        int index = JobSteps.State.ConfigurationData.GetOnSaleItems().FindIndex(i => i.currency == "GEMS" && !i.hasBought);
        GameObject good = Shown("main_menu/on_sale_dialog/on_sale_list").GetComponentsInChildren<onSaleObjectEntry>()[index].buyButton.gameObject;
        good.name = "on_sale_buy_button_gems";
        Tap(good.name);

        Assert.True(GameFixture.RunUntil(() => JobSteps.Gems < 100));
        // After the purchase, the bought good's button has its input turned off.
        Assert.False(good.GetComponent<GrayOnDisableButton>().InputEnabled);
    }

    [Fact]
    public void SigninButtonFetchesTheProgressAndOpensItsDialog()
    {
        Fresh();

        Tap("signin_button");

        // The tap must fetch the sign-in progress before the dialog opens, so the test waits for
        // the dialog in the stack.
        Assert.True(GameFixture.RunUntil(() => IsOpen("signin_dialog")));
    }

    [Fact]
    public void MonthCardButtonsBuyTheCardWithGemsAndOpenItsDialog()
    {
        Fresh(0, 300);
        Menu.viewController.PushDialog(Menu.currencyShop);
        Shown("buy_MonthCard");
        try
        {
            Tap("buy_MonthCard");

            // the card costs 240 gems and brings 300 at once
            Assert.True(GameFixture.RunUntil(() => JobSteps.Gems == 360));
            // Pops the currency shop so the month card button on the main menu can be found.
            Menu.viewController.PopDialog(true);
            Shown("month_card_button");
            Tap("month_card_button");
            Assert.True(GameFixture.RunUntil(() => IsOpen("month_card_dialog")));
        }
        finally
        {
            // the other tests' player has no month card
            System.Reflection.BindingFlags field = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // Removes the month card entry from the server's private event dictionary, keyed by
            // the handler's private MONTH_CARD_ID, and saves. This runs even when the test fails.
            System.Collections.IDictionary events = (System.Collections.IDictionary)typeof(OpEventHandler).GetField("eventElementsDict", field).GetValue(OpEventHandler.Instance);
            events.Remove(typeof(OpEventHandler).GetField("MONTH_CARD_ID", field).GetValue(OpEventHandler.Instance));
            OpEventHandler.Instance.SaveOpEvents();
        }
    }

    [Fact]
    public void BackButtonClosesTheTopDialog()
    {
        Fresh();
        Tap("card_shop_button");
        Shown("card_shop");

        // The Escape key acts as the back button.
        Program.Key("Escape");

        // The card shop must be both off the dialog stack and gone from the scene.
        Assert.True(GameFixture.RunUntil(() => !IsOpen("card_shop") && GameObject.Find("card_shop") == null));
    }

    [Fact]
    public void AudioButtonTogglesTheVolume()
    {
        Fresh();
        // Either start value toggles to 0 or 1. For example, 0.5 goes to 0 on the first tap and to
        // 1 on the second; 0 goes to 1 and back to 0.
        float volume = AudioListener.volume;

        Tap("audio_button");
        Assert.Equal(volume == 0f ? 1f : 0f, AudioListener.volume);
        Tap("audio_button");
        Assert.Equal(volume == 0f ? 0f : 1f, AudioListener.volume);
    }

    [Fact]
    public void MenuTutorialsWaitForTheRunTutorialAndStartAfterItsScoreScreen()
    {
        Fresh();
        GameController.CurrentGameMode = GameController.GameMode.Classic;
        CustomSequenceManager tutorials = Singleton<CustomSequenceManager>.Instance;
        // The tutorial sequences are keyed by their type names.
        string run = typeof(IngameTutorialSequence).ToString();
        string first = typeof(FirstRunDoneResultSequence).ToString();
        Assert.False(tutorials.IsCustomSequenceActive());
        try
        {
            // Marks the run tutorial done and sends the score-screen-done event; the first
            // run-done sequence must then be active and end with one tap on its layer.
            tutorials.MarkCustomSequenceDone(run);
            tutorials.CustomSequenceEventOccurred(CustomSequenceManager.TutorialEventScoreScreenDone);

            Assert.True(tutorials.IsCustomSequenceActive(first));
            Shown("tutorial_layer");
            Tap("tutorial_layer");
            Assert.True(tutorials.IsCustomSequenceDone(first));
        }
        finally
        {
            // the player has not played the run's tutorial: the other tests' menu stays free of tutorials
            PlayerLoop.Run(5);
            // Drops both marks from the stored identifiers, saves them and resyncs, so the client
            // forgets them too.
            CustomIdentifierStorage.Instance.customIdentifiersDict.Remove(run);
            CustomIdentifierStorage.Instance.customIdentifiersDict.Remove(first);
            CustomIdentifierStorage.Instance.SaveCustomIdentifiers();
            JobSteps.Resync();
        }
    }

    [Fact]
    public void PlayButtonsStartTheRunWithAHeart()
    {
        Fresh();
        // Read before playing: starting the run must take exactly one heart.
        int hearts = JobSteps.State.GameTickets.CurrentAmountInStorage;

        Tap("classic_play_button");
        Shown("classic_consumables_dialog");
        Tap("playButton");

        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "runner_view", 1000), "the run did not load");
        Assert.Equal(hearts - 1, JobSteps.State.GameTickets.CurrentAmountInStorage);
        // The resync brings the client back from the run to the main menu.
        JobSteps.Resync();
    }
}

// Menu jobs of the outfit store, the hearts and the settings, started at their buttons.
[Collection("Game")]
public class MenuStoreAndSettingsTests
{
    [Fact]
    public void CustomizationBuyButtonBuysTheItemAndWearsIt()
    {
        MenuJobTests.Fresh(5000, 0);
        MenuJobTests.Tap("customization_button");
        CustomizationView store = MenuJobTests.Shown("customization_view").GetComponent<CustomizationView>();
        // The first item button with an item id the player does not own; First throws if every
        // item is owned.
        CustomizationItemButton button = store.itemButtons.First(b => !string.IsNullOrEmpty(b.customizationItem) && !JobSteps.State.OwnedCustomizationItems.Contains(b.customizationItem));
        string id = button.customizationItem;
        GameConfigurationData.CustomizationItemDefinition item = JobSteps.State.ConfigurationData.GetCustomizationItemDefinition(id);

        MenuJobTests.Tap(button.name);
        MenuJobTests.Shown("customization_item_view");
        MenuJobTests.Tap("customization_buy_button");

        Assert.True(GameFixture.RunUntil(() => JobSteps.State.OwnedCustomizationItems.Contains(id)));
        // Buying takes the item's price from the 5000 coins, selects the item in its category,
        // unlocks the button's visuals and closes the item view.
        Assert.Equal(5000 - item.price, JobSteps.Coins);
        Assert.Equal(id, Singleton<GameController>.Instance.SelectedCustomizations[item.category]);
        Assert.False(button.lockedVisuals.activeSelf);
        Assert.Null(GameObject.Find("customization_item_view"));
    }

    [Fact]
    public void MainViewShowsTheEquippedCardsBoostersOnTheMenuHero()
    {
        GameController game = Singleton<GameController>.Instance;
        // Finds the card definitions by prefab id and adds one copy of each on the server; the
        // resync below makes the client own them.
        CardDefinition[] cards = new[] { "SpearAttack", "Rocket", "DiamondBug" }.Select(prefab => CardDefinitions.CardDefinitionsList.First(c => c.PrefabID == prefab)).ToArray();
        foreach (CardDefinition card in cards) CardStorage.Instance.AddCard(card.ID, 1);
        CardStorage.Instance.SaveCardState();
        JobSteps.Resync();
        try
        {
            // SelectCard must accept each card. The main view is then turned off and on, so its
            // enable-time code runs again with this selection.
            foreach (CardDefinition card in cards) Assert.True(game.SelectCard(card));
            GameObject main = MenuJobTests.Shown("main_view");
            main.SetActive(false);
            main.SetActive(true);
            CharacterUIScript hero = GameObject.Find("hero_visuals").GetComponent<HeroVisualsHandler>().mainHero;
            // The booster object names must match the selected cards' prefab ids, in any order.
            Assert.Equal(cards.Select(c => c.PrefabID).OrderBy(n => n), hero.GetComponentsInChildren<Booster>().Select(b => b.name).OrderBy(n => n));
            // the thrown weapons are carried on the hero's body
            Assert.Equal(2, hero.transform.Find("body").childCount);
        }
        finally
        {
            // Clears the selection so other tests start with no cards equipped.
            game.SelectedCards.Clear();
        }
    }

    [Fact]
    public void HeartDragButtonGivesHeartsAndAskButtonOpensTheAskDialog()
    {
        // Zero hearts and one small drag are set on the server before Fresh saves them and
        // resyncs.
        GameStateProvider.Instance.hearts = 0;
        GameStateProvider.Instance.heartDragSmallCount = 1;
        MenuJobTests.Fresh();
        MainMenuController.Instance.NotEnoughEnergy();
        MenuJobTests.Shown("not_enough_hearts_dialog");

        MenuJobTests.Tap("ask_hearts_button");
        Assert.True(GameFixture.RunUntil(() => MenuJobTests.IsOpen("ask_hearts_dialog")));
        // Pops the ask dialog so the not-enough-hearts dialog is on top again.
        MainMenuController.Instance.viewController.PopDialog(true);

        MenuJobTests.Tap("heart_drag_small_button");
        Assert.True(GameFixture.RunUntil(() => JobSteps.State.GameTickets.CurrentAmountInStorage > 0));
        // Using the drag must both add hearts and close the dialog.
        Assert.True(GameFixture.RunUntil(() => !MenuJobTests.IsOpen("not_enough_hearts_dialog")));
    }

    [Fact]
    public void AnimationsButtonTogglesTheSettings()
    {
        MenuJobTests.Fresh();
        AnimationToggleButton button = GameObject.Find("animations_button").GetComponent<AnimationToggleButton>();

        MenuJobTests.Tap("animations_button");
        // Each tap enables one animation state on the button's target: first the enable state,
        // then the disable state, with the enable state switched off again.
        Assert.True(button.animationTarget[button.onEnableAnimation.name].enabled);
        MenuJobTests.Tap("animations_button");
        Assert.True(button.animationTarget[button.onDisableAnimation.name].enabled);
        Assert.False(button.animationTarget[button.onEnableAnimation.name].enabled);
    }
}

// The mission map of the score screen after a mission run, and its claim button.
[Collection("Game")]
public class MenuMissionMapTests
{
    [Fact]
    public void CompletedMissionShowsTheMapAndItsClaimButtonClaimsTheReward()
    {
        JobSteps.AtMission(2);
        // At mission index 2, 50 copper diamond events make this run complete its mission, as the
        // next assert requires.
        JobSteps.Run(GameController.GameMode.Mission, 100f, 0, 0, 0, JobSteps.Repeat(GameEvent.CopperDiamondCollected, 50));
        Assert.True(JobSteps.Game.MissionCompletedLastRun);

        MissionMap map = MenuJobTests.Shown("mission_map").GetComponent<MissionMap>();
        Assert.NotEmpty(map.MissionEntries);
        MenuJobTests.Shown("mission_claim_button");
        MenuJobTests.Tap("mission_claim_button");

        // the map closes and the reward shows: its cards to open, or the way on
        Assert.True(GameFixture.RunUntil(() => GameObject.Find("score_screen_mission_view") == null, 600));
        // Either the continue button appears, or the new-cards sequence holds unopened cards.
        Assert.True(GameFixture.RunUntil(() => GameObject.Find("score_screen_continue_button") != null || GameObject.Find("new_cards_sequence").GetComponentsInChildren<UnopenedCard>().Length > 0, 600));
    }
}

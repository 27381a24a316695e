/*
 * Drives card equipping the way a player would: taps open the card collection, the view is
 * switched to its list layout, and swipes on a card or on a slot equip or unequip it. Own gives
 * the player cards and a hero and refreshes the menu, and OpenList then brings up the list.
 * Dispose runs after each test and removes the three cards, the equipped selection and the hero,
 * then resyncs, so every test starts from a player with hero "" and none of these cards.
 */
using System.Linq;
using Server.Functions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Equipping cards by a swipe in the card collection's list, and choosing the hero, as the player does them in the host.
[Collection("Game")]
public class CardEquipJobTests : System.IDisposable
{
    /// <summary>
    /// Card ids as the card definitions know them.
    /// </summary>
    private const string LadyBug = "1";
    private const string FlameSword = "43";
    private const string Monfire = "44";

    private static bool Equipped(string id)
    {
        return JobSteps.Game.SelectedCards.Any(card => card.ID == id);
    }

    // The player owns these cards and has the given hero.
    private static void Own(string hero, params string[] cards)
    {
        foreach (string id in cards)
        {
            // The card's server record is removed first and the card is then levelled up by one,
            // so the player owns it whatever an earlier test left behind.
            MenuCardJobTests.ServerCards.Remove(id);
            CardStorage.Instance.CardLevelUp(id, 1);
        }
        // Card state is saved before the hero changes and before Fresh, so that the refreshed menu
        // reflects both.
        CardStorage.Instance.SaveCardState();
        JobSteps.Player.ChangeGameStateByHero(hero);
        MenuJobTests.Fresh();
    }

    // The player owns these cards, has the given hero and opens the card collection's list.
    private static void OpenList(string hero, params string[] cards)
    {
        Own(hero, cards);
        OpenList();
    }

    private static void OpenList()
    {
        // Opens the collection, switches to the list layout and waits until the list is active and
        // its object exists. It then runs five more frames so the card objects are in place before
        // any swipe.
        MenuJobTests.Tap("card_collection_button");
        CardView view = MenuJobTests.Shown("card_view").GetComponent<CardView>();
        MenuJobTests.Tap("switch_layout_button");
        Assert.True(GameFixture.RunUntil(() => view.ActiveLayout == CardView.CardViewLayout.List && GameObject.Find("list_layout") != null));
        PlayerLoop.Run(5);
    }

    // The other tests' player has the first hero, no card equipped and none of these cards.
    public void Dispose()
    {
        // xUnit creates and disposes one instance per test, so this reset runs after each test.
        JobSteps.Game.SelectedCards.Clear();
        foreach (string id in new[] { LadyBug, FlameSword, Monfire }) MenuCardJobTests.ServerCards.Remove(id);
        CardStorage.Instance.SaveCardState();
        JobSteps.Player.ChangeGameStateByHero("");
        JobSteps.Player.SaveGameStates();
        JobSteps.Resync();
    }

    [Fact]
    public void SwipeEquipsTheCardAndTheNextRunCarriesItsBooster()
    {
        OpenList("", LadyBug);

        Assert.True(Program.Swipe("card_" + LadyBug));

        Assert.True(Equipped(LadyBug));
        // LadyBug lands in the slot named card_slot_Flying.
        Assert.Equal(LadyBug, GameObject.Find("card_slot_Flying").GetComponent<SelectedCardSlot>().EquippedCardId);
        // Escape closes the collection before Play is tapped. The test waits up to 300 frames for
        // the run's player, then up to 1800 frames for the return to main_menu, so the next test
        // starts from the menu.
        Program.Key("Escape");
        RunJobTests.TapPlay();
        Assert.True(GameFixture.RunUntil(() => IngameController.Instance.Player != null, 300));
        Assert.Contains(IngameController.Instance.Player.GetComponentsInChildren<Booster>(), booster => booster.BoosterCardId == LadyBug);
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && MainMenuController.DoesInstanceExist, 1800), "the run did not end");
    }

    [Fact]
    public void SwipeOnTheSlotUnequipsItsCard()
    {
        OpenList("", LadyBug);
        Assert.True(Program.Swipe("card_" + LadyBug));
        Assert.True(Equipped(LadyBug));

        // Swiping the slot, not the card, takes the card off.
        Assert.True(Program.Swipe("card_slot_Flying"));

        Assert.False(Equipped(LadyBug));
        Assert.Null(GameObject.Find("card_slot_Flying").GetComponent<SelectedCardSlot>().EquippedCardId);
    }

    [Fact]
    public void CardEquippedBeforeTheCollectionOpensSitsInItsSlotOfTheList()
    {
        Own("", LadyBug);
        // The card is equipped through the game state before the list opens, which checks that the
        // list shows a selection it did not make itself.
        Assert.True(JobSteps.Game.SelectCard(CardDefinitions.GetDefinitionForCardId(LadyBug)));
        OpenList();
        Assert.Equal(LadyBug, GameObject.Find("card_slot_Flying").GetComponent<SelectedCardSlot>().EquippedCardId);

        Assert.True(Program.Swipe("card_slot_Flying"));

        Assert.False(Equipped(LadyBug));
    }

    [Fact]
    public void SwipeDoesNotEquipACardTheHeroCannotTake()
    {
        OpenList("", FlameSword);
        // Precondition: hero "" is barred from FlameSword. The swipe is still handled (true), but
        // nothing gets equipped.
        Assert.Contains(FlameSword, JobSteps.State.ConfigurationData.HeroCannotEquipedCards[""]);

        Assert.True(Program.Swipe("card_" + FlameSword));

        Assert.False(Equipped(FlameSword));
    }

    [Fact]
    public void HeroButtonEquipsTheHeroAndDropsTheCardsItCannotTake()
    {
        // With hero "1004", both Monfire and LadyBug are equipped. Choosing the jugg hero must
        // then drop Monfire and keep LadyBug.
        OpenList("1004", Monfire, LadyBug);
        Assert.True(Program.Swipe("card_" + Monfire));
        Assert.True(Program.Swipe("card_" + LadyBug));
        Assert.True(Equipped(Monfire));
        Program.Key("Escape");

        MenuJobTests.Tap("hero_choose_button");
        MenuJobTests.Shown("hero_choose_dialog");
        MenuJobTests.Tap("hero_choose_jugg");

        // Waits until the client's equipped card becomes "1001", then checks the player state and
        // MultiHeroHandler as well.
        Assert.True(GameFixture.RunUntil(() => JobSteps.State.EquippedCard == "1001"));
        Assert.Equal("1001", JobSteps.Player.equippedCard);
        Assert.Equal(MultiHeroHandler.JUGG, SceneSingleton<MultiHeroHandler>.Instance.currentHero);
        Assert.False(Equipped(Monfire));
        Assert.True(Equipped(LadyBug));
        Assert.True(GameFixture.RunUntil(() => !MenuJobTests.IsOpen("hero_choose_dialog")));
    }
}

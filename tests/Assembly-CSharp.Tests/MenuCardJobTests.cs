/*
 * Prepares card 42 and the cards it is evolved from directly in the server's CardStorage, reaching
 * its private ownedCards by reflection. It then resyncs through MenuJobTests.Fresh and opens the
 * card collection by a tap. OpenCollection renames the card's entry so Tap can find it by name.
 * The tests tap through the slot and evolve dialogs and wait for the client to report the change.
 * Dispose runs after each test and removes card 42 again.
 */
using System.Collections.Generic;
using System.Reflection;
using Server.Functions;
using UnityEngine;
using Xunit;

// Card jobs started at the cards and buttons of the card collection.
[Collection("Game")]
public class MenuCardJobTests : System.IDisposable
{
    private const string Evolvable = "42";

    private static GameState Client { get { return JobSteps.State; } }

    // The server player's cards as its card storage keeps them.
    internal static IDictionary<string, DorreRioServerCardData> ServerCards
    {
        get { return (IDictionary<string, DorreRioServerCardData>)typeof(CardStorage).GetField("ownedCards", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CardStorage.Instance); }
    }

    // The evolvable card's slot closed (or open), with the given levels of the cards it is evolved from; then the card collection.
    private static void OpenCollection(bool slotOpen, int requiredLevel, double gems, int firstRequiredCopies = 0)
    {
        // A card id that is not evolvable would throw at this cast.
        EvolvableCardDefinition def = (EvolvableCardDefinition)CardDefinitions.GetDefinitionForCardId(Evolvable);
        ServerCards.Remove(Evolvable);
        // Adding the card with no copies is what opens its slot here.
        if (slotOpen) CardStorage.Instance.AddCard(Evolvable, 0);
        foreach (string required in def.CardsRequiredForMerge)
        {
            ServerCards.Remove(required);
            // Each required card is removed, then raised to requiredLevel when that is above 0; at
            // 0 it stays unowned.
            if (requiredLevel > 0) CardStorage.Instance.CardLevelUp(required, requiredLevel);
        }
        // The first required card gets the extra copies that the upgrade test spends.
        CardStorage.Instance.AddCard(def.CardsRequiredForMerge[0], firstRequiredCopies);
        CardStorage.Instance.SaveCardState();
        MenuJobTests.Fresh(0, gems);
        // Makes the card slots visible after the resync, before the collection is opened.
        Client.CardSlotManager.SetCardSlotsVisibleToPlayer();

        MenuJobTests.Tap("card_collection_button");
        // Names the collection entry at the card's index, so Tap can find it.
        MenuJobTests.Shown("card_view").GetComponent<CardView>().GetCardEntryForIndex(def.Index).name = "card_" + Evolvable;
    }

    // Leaves the evolvable card as a new player has it: not owned, slot closed.
    public void Dispose()
    {
        ServerCards.Remove(Evolvable);
        CardStorage.Instance.SaveCardState();
    }

    [Fact]
    public void LockedSlotButtonUnlocksTheSlotWithGemsAndShowsTheEvolveDialog()
    {
        // Slot closed, required cards at level 1 and 60 gems; opening the slot at once must leave
        // 10 gems, so it costs 50 here.
        OpenCollection(false, 1, 60);

        MenuJobTests.Tap("card_" + Evolvable);
        MenuJobTests.Shown("card_slot_locked_dialog");
        MenuJobTests.Tap("slot_open_instantly_button");

        Assert.True(GameFixture.RunUntil(() => MenuJobTests.IsOpen("card_evolve_dialog")));
        Assert.True(Client.CardSlotManager.IsSlotOpenedForCard(Evolvable));
        Assert.Equal(10, JobSteps.Gems);
    }

    [Fact]
    public void EvolveButtonMakesTheCard()
    {
        // Slot open and required cards at level 5.
        OpenCollection(true, 5, 0);

        MenuJobTests.Tap("card_" + Evolvable);
        MenuJobTests.Shown("card_evolve_dialog");
        MenuJobTests.Tap("evolve_button");

        Assert.True(GameFixture.RunUntil(() => Client.GetCardLevel(Evolvable) == 1));
    }

    [Fact]
    public void UpgradeButtonRaisesTheNeededCardToMaxLevel()
    {
        EvolvableCardDefinition def = (EvolvableCardDefinition)CardDefinitions.GetDefinitionForCardId(Evolvable);
        string required = def.CardsRequiredForMerge[0];
        // 100 copies of the first required card pay for raising it to the maximum level.
        OpenCollection(true, 1, 0, 100);

        MenuJobTests.Tap("card_" + Evolvable);
        MenuJobTests.Shown("card_evolve_dialog");
        MenuJobTests.Tap("evolve_upgrade_button_0");

        Assert.True(GameFixture.RunUntil(() => Client.GetCardLevel(required) == Client.GetCardsMaxLevel()));
    }
}

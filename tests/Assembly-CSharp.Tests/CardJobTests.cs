/*
 * Each test sets up coins, gems or cards, makes one card call with a callback, and pumps frames
 * through GameFixture.RunUntil until that callback has answered. It then checks the result in the
 * client's GameState and, where it matters, in the server-side GameStateProvider as well. When a
 * test writes cards straight into CardStorage, it must call SaveCardState and then JobSteps.Resync
 * before reading the client, so the client's numbers come from that saved state. The callbacks
 * keep the answer in a nullable bool, so "no answer yet" is kept apart from "answered false".
 */
using System.Collections.Generic;
using System.Linq;
using Server.Functions;
using Xunit;

// Card jobs, each from the client call its button makes, through the in-client server, back into GameState.
[Collection("Game")]
public class CardJobTests
{
    /// <summary>
    /// Reads JobSteps.State on every access instead of keeping a copy, so each test sees whatever
    /// state JobSteps holds at that moment, including after a Resync.
    /// </summary>
    private static GameState Client { get { return JobSteps.State; } }

    // Copies owned: a card's level plus its spare count.
    private static int Copies(string id)
    {
        // Summing the two keeps the total comparable whether a received copy raises the level or
        // adds a spare. For example, level 1 with 2 spares counts as 3, and one more copy makes 4
        // either way.
        return Client.GetCardCount(id) + Client.GetCardLevel(id);
    }

    /// <summary>
    /// Starts a pack purchase and waits for its callback. The purchase must succeed. It returns the
    /// ids the callback reported, and the same id can appear more than once, which is why the
    /// caller groups them.
    /// </summary>
    private static List<string> BuyPack(CardShop.CardPackType pack)
    {
        bool? success = null;
        List<string> received = null;
        new CardBuyLogic().BuyCardPack(pack, (ok, type, cards) => { success = ok; received = cards; });
        // The message "no answer" means RunUntil reached its frame limit before the callback ran.
        Assert.True(GameFixture.RunUntil(() => success.HasValue), "no answer");
        Assert.True(success.Value);
        return received;
    }

    [Fact]
    public void PacksBoughtWithCoinsOrGemsTakeThePriceAndAddTheCards()
    {
        // The asserts below expect 500 coins and 10 gems afterwards, so the two packs together
        // must cost 2000 coins and 30 gems.
        JobSteps.SetBalance(2500, 40);
        // Copies per owned card before buying. A card that was not owned before is missing from
        // this map and is treated as 0 below.
        Dictionary<string, int> before = Client.OwnedCards.GetOwnedCardIds().ToDictionary(id => id, Copies);

        // Each BuyPack waits for its own answer, so the Rare purchase only starts after the Common
        // one has finished.
        List<string> received = BuyPack(CardShop.CardPackType.Common).Concat(BuyPack(CardShop.CardPackType.Rare)).ToList();

        Assert.Equal(500, JobSteps.Coins);
        Assert.Equal(10, JobSteps.Gems);
        // The same balances are checked on the server-side provider, so the price must have been
        // taken on both sides.
        Assert.Equal(500, (int)GameStateProvider.Instance.COINS);
        Assert.Equal(10, (int)GameStateProvider.Instance.GEMS);
        // Both packs together must deliver six cards.
        Assert.Equal(6, received.Count);
        foreach (IGrouping<string, string> card in received.GroupBy(id => id))
        {
            // An id received n times must have gained exactly n copies, counted from 0 if it was
            // not owned before.
            Assert.Equal((before.ContainsKey(card.Key) ? before[card.Key] : 0) + card.Count(), Copies(card.Key));
        }
    }

    [Fact]
    public void PackWithoutEnoughGemsSendsNothing()
    {
        // With no coins and 20 gems the Rare pack is refused before any request goes out. The
        // callback never runs, and neither the balances nor the cards change.
        JobSteps.SetBalance(0, 20);
        // The total copies across all owned cards, so that any card added would show.
        int cards = Client.OwnedCards.GetOwnedCardIds().Sum(Copies);
        bool answered = false;

        new CardBuyLogic().BuyCardPack(CardShop.CardPackType.Rare, (ok, type, received) => answered = true);
        // Runs a fixed 30 frames instead of waiting on a condition, because the expected outcome
        // is that no answer ever comes.
        PlayerLoopSteps(30);

        Assert.False(answered);
        Assert.Equal(20, JobSteps.Gems);
        Assert.Equal(20, (int)GameStateProvider.Instance.GEMS);
        Assert.Equal(cards, Client.OwnedCards.GetOwnedCardIds().Sum(Copies));
    }

    [Fact]
    public void BuyCardTakesTheGemsAndAddsTheCard()
    {
        JobSteps.SetBalance(0, 30);
        int copies = Copies("12");
        bool? success = null;

        // The first two arguments are 0 and 20 here. Starting from 30 gems, the 10 left afterwards
        // show that 20 gems were taken, and the card must gain one copy.
        JobSteps.Client.BuyCard(0, 20, "12", ok => success = ok);

        // The && makes a false answer fail the same way as a missing answer.
        Assert.True(GameFixture.RunUntil(() => success.HasValue) && success.Value);
        Assert.Equal(10, JobSteps.Gems);
        Assert.Equal(copies + 1, Copies("12"));
    }

    [Fact]
    public void EquipSetsTheHeroOnServerAndClient()
    {
        bool? success = null;

        JobSteps.Client.ChangeAndRefreshHero("1004", ok => success = ok);

        Assert.True(GameFixture.RunUntil(() => success.HasValue) && success.Value);
        // The equipped card is checked in both the client's GameState and the provider's
        // equippedCard.
        Assert.Equal("1004", Client.EquippedCard);
        Assert.Equal("1004", GameStateProvider.Instance.equippedCard);
    }

    [Fact]
    public void UpgradeSpendsTheCopiesAndRaisesTheLevelOnlyWhenThereAreEnough()
    {
        // Spare copies are added in the server store and saved, then the client is resynced so the
        // level, cost and count read below all come from that state.
        CardStorage.Instance.AddCard("14", 3.0);
        CardStorage.Instance.SaveCardState();
        JobSteps.Resync();
        int level = Client.GetCardLevel("14");
        int cost = Client.ConfigurationData.GetUpgradeCostForCard(level, CardDefinition.CardType.Common);
        int count = Client.GetCardCount("14");
        // Guards the precondition that there are enough spares for one upgrade before the test
        // relies on it.
        Assert.True(count >= cost);

        bool? success = null;
        // On success the level rises by exactly one and exactly cost spares are spent.
        JobSteps.Client.UpgradeCard(cost, "14", ok => success = ok);
        Assert.True(GameFixture.RunUntil(() => success.HasValue) && success.Value);
        Assert.Equal(level + 1, Client.GetCardLevel("14"));
        Assert.Equal(count - cost, Client.GetCardCount("14"));

        success = null;
        // Asks with one more than the spares held, so the upgrade must be refused. Only HasValue
        // is awaited, because the answer may be false, and level and count must stay as they were
        // after the first upgrade.
        JobSteps.Client.UpgradeCard(Client.GetCardCount("14") + 1, "14", ok => success = ok);
        Assert.True(GameFixture.RunUntil(() => success.HasValue));
        Assert.Equal(level + 1, Client.GetCardLevel("14"));
        Assert.Equal(count - cost, Client.GetCardCount("14"));

        // a cost of nothing upgrades nothing
        success = null;
        // Again only the answer is awaited, and the level must stay at level + 1.
        JobSteps.Client.UpgradeCard(0, "14", ok => success = ok);
        Assert.True(GameFixture.RunUntil(() => success.HasValue));
        Assert.Equal(level + 1, Client.GetCardLevel("14"));
    }

    [Fact]
    public void FullUpgradeRaisesToMaxLevelAndAtMaxLevelKeepsTheCopies()
    {
        // Adds 40 spares, which the test expects to cover the whole climb.
        // GetCostToUpgradeCardToMaxLevel gives the number of spares that climb takes from the
        // current level.
        CardStorage.Instance.AddCard("25", 40.0);
        CardStorage.Instance.SaveCardState();
        JobSteps.Resync();
        int cost = Client.GetCostToUpgradeCardToMaxLevel("25");
        int count = Client.GetCardCount("25");

        bool? success = null;
        JobSteps.Client.UpgradeCardToMaxLevel(cost, "25", ok => success = ok);
        Assert.True(GameFixture.RunUntil(() => success.HasValue) && success.Value);
        Assert.Equal(Client.GetCardsMaxLevel(), Client.GetCardLevel("25"));
        Assert.Equal(count - cost, Client.GetCardCount("25"));

        success = null;
        // A second request with the same cost at max level must change nothing.
        // GetUncappedCardLevel is compared with the max, so a level pushed past the cap would also
        // fail.
        JobSteps.Client.UpgradeCardToMaxLevel(cost, "25", ok => success = ok);
        Assert.True(GameFixture.RunUntil(() => success.HasValue));
        Assert.Equal(Client.GetCardsMaxLevel(), Client.GetUncappedCardLevel("25"));
        Assert.Equal(count - cost, Client.GetCardCount("25"));
    }

    [Fact]
    public void SlotBoughtWithGemsOpensTheSlotAndEvolveMakesTheCard()
    {
        // Starts with 60 gems. The 10 left after the slot unlock mean the unlock costs 50.
        JobSteps.SetBalance(0, 60);
        EvolvableCardDefinition def = (EvolvableCardDefinition)CardDefinitions.GetDefinitionForCardId("42");

        bool? success = null;
        JobSteps.Client.GetSlotUnlocksWithGems("42", ok => success = ok);
        Assert.True(GameFixture.RunUntil(() => success.HasValue) && success.Value);
        Assert.Equal(10, JobSteps.Gems);
        Assert.True(Client.CardSlotManager.IsSlotOpenedForCard("42"));
        // Opening the slot does not give the card: its level stays 0, and it cannot be merged
        // until the required cards are levelled.
        Assert.Equal(0, Client.GetCardLevel("42"));
        Assert.False(Client.CanCardBeMerged(def));

        foreach (string required in def.CardsRequiredForMerge)
        {
            // Raises each required card by 5 levels on the server so CanCardBeMerged becomes true.
            // After the merge each one must be below 5 again, showing that the merge took levels
            // from them.
            CardStorage.Instance.CardLevelUp(required, 5);
        }
        CardStorage.Instance.SaveCardState();
        JobSteps.Resync();
        Assert.True(Client.CanCardBeMerged(def));

        string evolved = null;
        // A failed answer is turned into string.Empty, so RunUntil stops on any answer and the id
        // check then fails. A success stores the evolved id.
        JobSteps.Client.EvolveCard(def, (ok, id) => evolved = ok ? id : string.Empty);
        Assert.True(GameFixture.RunUntil(() => evolved != null));
        Assert.Equal("42", evolved);
        Assert.Equal(1, Client.GetCardLevel("42"));
        foreach (string required in def.CardsRequiredForMerge)
        {
            Assert.True(Client.GetCardLevel(required) < 5, required);
        }
    }

    [Fact]
    public void SacrificeRaisesTheLegendaryCardUntilMaxLevel()
    {
        // Makes sure card 41 has a level above 0 before sacrificing, and gives it 3 spare copies
        // of card 11 to sacrifice.
        if (Client.GetCardLevel("41") == 0)
        {
            CardStorage.Instance.CardLevelUp("41", 1);
        }
        CardStorage.Instance.AddCard("11", 3.0);
        CardStorage.Instance.SaveCardState();
        JobSteps.Resync();
        int level = Client.GetCardLevel("41");
        int epics = Client.GetCardCount("11");
        // Precondition: there must be room for at least one more level.
        Assert.True(level < Client.GetCardsMaxLevel());

        bool? levelled = null;
        // The dictionary maps a card id to the number of copies to give up. The callback's second
        // value says whether a new level was reached, and levelled is true only when the call
        // succeeded and a level was reached.
        JobSteps.Client.UpgradeLegendaryOrUltimateCard("41", new Dictionary<string, int> { { "11", 1 } }, (ok, newLevel, id) => levelled = ok && newLevel);
        Assert.True(GameFixture.RunUntil(() => levelled.HasValue) && levelled.Value);
        Assert.Equal(level + 1, Client.GetCardLevel("41"));
        Assert.Equal(epics - 1, Client.GetCardCount("11"));

        // Lifts the card to exactly max level from level + 1. For example, with max 10 and level
        // 3, the first sacrifice gives 4, and adding 10 - 3 - 1 = 6 gives 10.
        CardStorage.Instance.CardLevelUp("41", Client.GetCardsMaxLevel() - level - 1);
        CardStorage.Instance.SaveCardState();
        JobSteps.Resync();
        levelled = null;
        // At max level the same sacrifice must neither raise the uncapped level nor spend the copy
        // of 11, so the spares stay at epics - 1.
        JobSteps.Client.UpgradeLegendaryOrUltimateCard("41", new Dictionary<string, int> { { "11", 1 } }, (ok, newLevel, id) => levelled = ok);
        Assert.True(GameFixture.RunUntil(() => levelled.HasValue));
        Assert.Equal(Client.GetCardsMaxLevel(), Client.GetUncappedCardLevel("41"));
        Assert.Equal(epics - 1, Client.GetCardCount("11"));
    }

    [Fact]
    public void SlotKeysFromTheServerReplaceTheFriendUnlocks()
    {
        // Puts three local unlocks on slot 43. After the update, the server's keys replace them,
        // and the slot must no longer count as having enough unlocks.
        Client.CardSlotManager.SetUnlocks("43", new List<string> { "a", "b", "c" });
        bool answered = false;

        JobSteps.Client.UpdateSlotUnlockStatus(() => answered = true);

        Assert.True(GameFixture.RunUntil(() => answered));
        Assert.False(Client.CardSlotManager.DoesCardSlotHaveEnoughUnlocks("43"));
    }

    /// <summary>
    /// The condition is never true, so RunUntil simply runs until its frame limit, which is the
    /// number of frames given.
    /// </summary>
    private static void PlayerLoopSteps(int frames)
    {
        GameFixture.RunUntil(() => false, frames);
    }
}

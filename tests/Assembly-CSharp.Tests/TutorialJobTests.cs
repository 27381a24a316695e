/*
 * Tests the tutorial gifts, free consumables, hearts, card upgrades, card packs and the legendary
 * slot, and checks that the server keeps done tutorial steps. Copies counts owned copies from the
 * client state, and ServerLevel reads a card's level from the server's JSON card list. Comparing
 * the two shows whether a gift reached both sides. Most tests call Resync first, so the client
 * starts from the server's saved player.
 */
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using Xunit;
using static JobSteps;

// The tutorial's gifts (tutorial/*) and the tutorial steps the server keeps (customIds/add).
[Collection("Game")]
public class TutorialJobTests
{
    private static Server.Functions.CardStorage Cards { get { return Server.Functions.CardStorage.Instance; } }

    /// <summary>
    /// A card at level 0 is not owned and has no copies; otherwise there is the owned card plus its
    /// extra count.
    /// </summary>
    private static int Copies(string cardId)
    {
        return State.GetUncappedCardLevel(cardId) == 0 ? 0 : 1 + State.GetCardCount(cardId);
    }

    private static int ServerLevel(string cardId)
    {
        // A card missing from the server's list counts as level 0.
        JSONValue card = Cards.GenerateJsonArray().FirstOrDefault(c => c.Obj.GetString("id") == cardId);
        return card == null ? 0 : (int)card.Obj.GetNumber("level");
    }

    [Fact]
    public void FreeConsumableAndHeartRefill()
    {
        Player.hearts = 1;
        Player.SaveGameStates();
        Resync();
        int magnets = State.Consumables.GetConsumableCount(ConsumablesStorage.ConsumableType.MagnetBoost);

        Assert.True(Answer<bool>(done => Client.TutorialBuyConsumable(ResourceType.magnetBoostConsumable, done)));
        Assert.True(Answer<bool>(done => Client.TutorialGiveHearts(done)));

        Assert.Equal(magnets + 3, State.Consumables.GetConsumableCount(ConsumablesStorage.ConsumableType.MagnetBoost));
        // Starting from 1 heart, the heart gift must leave 11 hearts both in the client's tickets
        // and on the server.
        Assert.Equal(11, State.GameTickets.CurrentAmountInStorage);
        Assert.Equal(11, Player.hearts);
    }

    [Fact]
    public void FreeUpgradeRaisesTheCardOnTheServerAsTheClientShowedIt()
    {
        string cardId = "2";
        Cards.AddCard(cardId, 1);
        Cards.SaveCardState();
        Resync();
        int level = State.OwnedCards.GetCardLevel(cardId);
        Assert.Equal(level, ServerLevel(cardId));

        // The client shows the higher level first, as the tutorial does, and TutorialUpgrade must
        // then bring the server up to match, which a later Resync confirms.
        State.OwnedCards.SetCardLevel(cardId, level + 1);
        Client.TutorialUpgrade(cardId);

        Assert.True(GameFixture.RunUntil(() => ServerLevel(cardId) == level + 1));
        Resync();
        Assert.Equal(level + 1, State.OwnedCards.GetCardLevel(cardId));
    }

    [Fact]
    public void LuckyPackAndUpgradePackGiveTheirCards()
    {
        Resync();
        string[] lucky = DorreRioConfigManager.Instance.qqConfigRewards.rewardsDict["TutorialLuckyPack"].rewardId.Split(',');
        // Baselines cover every card the lucky pack names, plus card "36" from the upgrade pack,
        // with duplicates removed.
        Dictionary<string, int> before = lucky.Concat(new[] { "36" }).Distinct().ToDictionary(id => id, Copies);

        List<string> luckyCards = Answer<List<string>>(done => Client.TutorialBuyCards((cards, ok) => { Assert.True(ok); done(cards.ToList()); }));
        List<string> upgradeCards = Answer<List<string>>(done => Client.TutorialBuyUpgradeCards((cards, ok) => { Assert.True(ok); done(cards.ToList()); }));

        Assert.Equal(lucky, luckyCards);
        Assert.Equal(new[] { "36" }, upgradeCards);
        foreach (string id in before.Keys)
        {
            // Each card gains one copy per time it appears in the lucky list, plus one more for
            // "36".
            Assert.Equal(before[id] + lucky.Count(c => c == id) + (id == "36" ? 1 : 0), Copies(id));
        }
    }

    [Fact]
    public void LegendarySlotOpensTheSlotOfTheFreeLegendaryCardOnce()
    {
        Resync();
        // The legendary card's id is the config's free-slot value cast to int and written as a
        // string.
        string legendary = ((int)DorreRioConfigConfig.freeLegendarySlotUnlock).ToString();

        Assert.True(Answer<bool>(done => Client.TutorialUnlockSlot(done)));

        Assert.True(State.CardSlotManager.IsSlotOpenedForCard(legendary));
        int copies = Copies(legendary);
        // A second unlock must not add another copy of the legendary card.
        Assert.True(Answer<bool>(done => Client.TutorialUnlockSlot(done)));
        Assert.Equal(copies, Copies(legendary));
    }

    [Fact]
    public void DoneTutorialStepIsKeptByTheServer()
    {
        Resync();
        // The step is named by the full type name of TutorialSequenceBuyCards, and the test waits
        // until the server's custom-identifier store holds that key.
        string step = typeof(TutorialSequenceBuyCards).ToString();
        Singleton<CustomSequenceManager>.Instance.MarkCustomSequenceDone(step);
        Assert.True(GameFixture.RunUntil(() => Server.Functions.CustomIdentifierStorage.Instance.customIdentifiersDict.ContainsKey(step)));

        Resync();

        Assert.True(Singleton<CustomSequenceManager>.Instance.IsCustomSequenceDone(step));
        Assert.True(State.AchievementsManager.EnableAchievementsUpdate);

        // the other tests' player has not done the step: the menu's tutorials after it stay waiting
        Server.Functions.CustomIdentifierStorage.Instance.customIdentifiersDict.Remove(step);
        Server.Functions.CustomIdentifierStorage.Instance.SaveCustomIdentifiers();
        Resync();
    }
}

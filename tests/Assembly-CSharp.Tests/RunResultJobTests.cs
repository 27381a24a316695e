/*
 * Checks the results of runs, a revive and a doubled mission reward against both the client state
 * and the in-client server's stored fields. Each test first sets the server-side player, cards or
 * consumables, saves them and calls Resync, and only then reads its baselines from State. It then
 * plays a run or sends a request through the JobSteps helpers and compares LastRunResults, the
 * client wallet and the server's Player fields. ServerScore rebuilds the expected classic score
 * from the server's config.
 */
using System;
using System.Linq;
using Xunit;
using static JobSteps;

// A run's results: level/start, level/end, revive and levelEndDouble, as the in-client server computes them.
[Collection("Game")]
public class RunResultJobTests
{
    /// <summary>
    /// Classic-run score as the server config defines it: distance and diamonds each scaled by
    /// their multiplier, plus the destruction count unscaled and unrounded. Example:
    /// ServerScore(1000, 120, 10) is 1000 × distanceScoreMultiplier + 120 × diamondScoreMultiplier
    /// + 10.
    /// </summary>
    private static double ServerScore(float distance, int diamonds, int destruction)
    {
        return distance * DorreRioConfigConfig.distanceScoreMultiplier + diamonds * DorreRioConfigConfig.diamondScoreMultiplier + destruction;
    }

    [Fact]
    public void ClassicRunPaysScoreCoinsAndBestScore()
    {
        // The server-side player, card and consumable are saved before Resync, and the coin and
        // magnet baselines are read only after it, so the asserts compare against the state the
        // run actually starts from.
        Player.score = 0;
        Player.hearts = 5;
        Player.SaveGameStates();
        Server.Functions.CardStorage.Instance.AddCard("3", 1);
        Server.Functions.CardStorage.Instance.SaveCardState();
        Server.Functions.ConsumableStorage.Instance.AddConsumables(ResourceType.magnetBoostConsumable.ToString(), 2);
        Server.Functions.ConsumableStorage.Instance.SaveConsumables();
        Resync();
        int coins = Coins;
        int magnets = State.Consumables.GetConsumableCount(ConsumablesStorage.ConsumableType.MagnetBoost);
        Assert.True(Game.SelectCard(CardDefinitions.GetDefinitionForCardId("3")));
        Game.ConsumableManager.ActivateConsumable(ConsumablesStorage.ConsumableType.MagnetBoost);

        // The last two run arguments, 7 and 3, show up together as the 10 passed to ServerScore
        // below.
        Run(GameController.GameMode.Classic, 1000f, 120, 7, 3);

        Assert.Equal(new[] { "3" }, Game.CardsNotUsedPreviouslyIngame);
        Assert.Equal(magnets - 1, State.Consumables.GetConsumableCount(ConsumablesStorage.ConsumableType.MagnetBoost));
        Assert.Contains("3", Player.lastUsedCards.Select(c => c.Str));

        double score = ServerScore(1000f, 120, 10);
        // Coins won are the score divided by diamondsPerCoin, capped at 1000 and truncated by the
        // int cast.
        int coinsWon = (int)Math.Min(score / DorreRioConfigConfig.diamondsPerCoin, 1000);
        Assert.Equal((float)score, Game.LastRunResults["score"]);
        Assert.Equal(coinsWon, (int)Game.LastRunResults["coins"]);
        // A highscore result of 1 marks a new best, and the next test expects -1 when the best is
        // kept.
        Assert.Equal(1, Game.LastRunResults["highscore"]);
        Assert.Equal(coins + coinsWon, Coins);
        Assert.Equal((int)score, State.BestScore);
        Assert.Equal(score, Player.score);
        // Server Player.COINS must match the client wallet, so the payout reached both sides.
        Assert.Equal((int)Player.COINS, Coins);
    }

    [Fact]
    public void LowerScoreKeepsTheBestScore()
    {
        Player.score = 50000;
        Player.hearts = 5;
        Player.SaveGameStates();
        Resync();

        Run(GameController.GameMode.Classic, 100f, 0, 0, 0);

        // With a stored best of 50000, a 1000-point run must leave both the client BestScore and
        // the server's Player.score unchanged.
        Assert.Equal(1000f, Game.LastRunResults["score"]);
        Assert.Equal(-1, Game.LastRunResults["highscore"]);
        Assert.Equal(50000, State.BestScore);
        Assert.Equal(50000, Player.score);
    }

    [Fact]
    public void ExerciseRunIsScoredByTheClientWithoutCoins()
    {
        Player.hearts = 5;
        Player.SaveGameStates();
        Resync();
        int coins = Coins;
        int hearts = State.GameTickets.CurrentAmountInStorage;

        Run(GameController.GameMode.Exercise, 250.4f, 33, 2, 4);

        GameConfigurationData config = State.ConfigurationData;
        // Exercise runs use the client's ConfigurationData multipliers, rounding distance and
        // diamond parts up separately; the 6 is the last two run arguments, 2 + 4. With no coins
        // and unchanged hearts, nothing is paid or spent.
        double expected = Math.Ceiling(250.4f * config.DistanceScoreMultiplier) + Math.Ceiling(33 * config.DiamondScoreMultiplier) + 6;
        Assert.Equal((float)expected, Game.LastRunResults["score"]);
        Assert.Equal(0, Game.LastRunResults["coins"]);
        Assert.Equal(coins, Coins);
        Assert.Equal(hearts, State.GameTickets.CurrentAmountInStorage);
    }

    [Fact]
    public void ReviveChargesItsGemCost()
    {
        Player.GEMS = 50;
        Player.SaveGameStates();
        Resync();
        // The revive cost for index 0 must be in gems for the balance checks below to hold.
        GameConfigurationData.ResourceCost cost = State.ConfigurationData.GetCostForRevive(0);
        Assert.Equal(ResourceType.GEMS, cost.type);

        bool revived = Answer<bool>(done => Game.GameStateRequestHandler.Revive(0, cost.amount, 0, done));

        Assert.True(revived);
        Assert.Equal(50 - cost.amount, Gems);
        Assert.Equal(50 - cost.amount, Player.GEMS);
    }

    [Fact]
    public void DoubleRewardPaysTheCompletedMissionsRewardAgain()
    {
        AtMission(2);
        int coins = Coins;
        // The tutorial mission 2 reward is read from the config and must be coins, so it can be
        // counted in the coin balance.
        QQMissionReward reward = DorreRioConfigManager.Instance.qqConfigMissionRewards.missionRewardsDict["tutorial"].missionRewardsDict[2];
        Assert.Equal("COINS", reward.Type);

        // Fifty copper-diamond events are passed so the run completes the mission; the coin total
        // must then include both the run payout and the mission reward.
        Run(GameController.GameMode.Mission, 100f, 0, 0, 0, Repeat(GameEvent.CopperDiamondCollected, 50));
        Assert.True(Game.MissionCompletedLastRun);
        int afterRun = Coins;
        Assert.Equal(coins + (int)Game.LastRunResults["coins"] + (int)reward.Amount, afterRun);

        // Watching the score-screen ad after a completed mission pays the same mission reward a
        // second time.
        Assert.True(Answer<bool>(done => Client.ScoreScreenAdWatched(done)));
        Assert.Equal(afterRun + (int)reward.Amount, Coins);
        Assert.Equal((int)Player.COINS, Coins);

        // A second run passes no events and completes no mission, so the ad afterwards must leave
        // the coins unchanged.
        Run(GameController.GameMode.Mission, 100f, 0, 0, 0);
        Assert.False(Game.MissionCompletedLastRun);
        int noMission = Coins;
        Assert.True(Answer<bool>(done => Client.ScoreScreenAdWatched(done)));
        Assert.Equal(noMission, Coins);
    }
}

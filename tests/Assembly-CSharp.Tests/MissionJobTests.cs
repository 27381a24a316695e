/*
 * Drives the mission chain with the JobSteps helpers: AtMission sets the current mission index,
 * Run plays a run of the given mode with a list of game events, and the asserts read the client
 * MissionManager, the in-client server's MissionHandler, card copies, coin and gem balances and
 * the mission reward queue. The tests check that progress counts only within one run, that a
 * finished mission moves the index on both client and server and pays its configured reward, and
 * that a lock holds the chain until classic runs lift it.
 */
using System.Linq;
using Xunit;
using static JobSteps;

// Missions: the current mission progresses from a run's events, level/end moves the chain on and pays the reward,
// first the tutorial missions and then the generated mission packs.
[Collection("Game")]
public class MissionJobTests
{
    /// <summary>
    /// Read through State on every access, so it follows whatever MissionManager the client state
    /// holds at that moment.
    /// </summary>
    private static MissionManager Missions { get { return State.CurrentWeeklyMissions; } }

    private static Reward PendingMissionReward()
    {
        // Drains the MissionReward queue and returns the last reward popped, or null if the queue
        // was empty.
        Reward last = null;
        for (Reward r = Game.PendingRewards.PopPendingReward(PendingRewardsQueue.MissionReward); r != null; r = Game.PendingRewards.PopPendingReward(PendingRewardsQueue.MissionReward))
        {
            last = r;
        }
        return last;
    }

    // The first copy of a card is its level, the others its count.
    private static int Copies(string cardId)
    {
        // Any nonzero level with a count of 3 gives 4 copies; a zero level gives 0 whatever the
        // count.
        return State.GetUncappedCardLevel(cardId) == 0 ? 0 : 1 + State.GetCardCount(cardId);
    }

    [Fact]
    public void TutorialMissionCompletesInOneRunAndPaysItsCard()
    {
        AtMission(1);
        Assert.Equal("MissionStompEnemies", Missions.CurrentActiveMission.LocalizationId);
        int cards = Copies("2");
        // Drains rewards queued by earlier tests, so the later calls see only rewards from these
        // runs.
        PendingMissionReward();

        // Four kills in one run fall short: nothing is paid and the index stays at 1.
        Run(GameController.GameMode.Mission, 10f, 0, 4, 0, Repeat(GameEvent.StompableKilled, 4));
        Assert.False(Game.MissionCompletedLastRun);
        Assert.Equal(1, Missions.CurrentActiveMissionIndex);
        Assert.Null(PendingMissionReward());

        // Five kills in a single run complete it; the index moves to 2 on both client and server,
        // and the reward is one copy of card 2.
        Run(GameController.GameMode.Mission, 10f, 0, 5, 0, Repeat(GameEvent.StompableKilled, 5));
        Assert.True(Game.MissionCompletedLastRun);
        Assert.Equal(2, Missions.CurrentActiveMissionIndex);
        Assert.Equal(2, Server.Functions.MissionHandler.Instance.missionIndex);
        Assert.Equal("MissionCollectDiamonds", Missions.CurrentActiveMission.LocalizationId);
        Assert.Equal(cards + 1, Copies("2"));
        Reward reward = PendingMissionReward();
        Assert.Equal(ResourceType.cards, reward.Type);
        Assert.Equal("2", reward.Identifiers.Single());
    }

    [Fact]
    public void BonusMissionAddsToTheBonusStreak()
    {
        AtMission(4);
        Assert.True(Missions.CurrentActiveMission.IsBonusMission);
        int streak = Missions.FinishedBonusMissionCount;
        // Config reward for tutorial index 4; only its CardID is used.
        QQMissionReward reward = DorreRioConfigManager.Instance.qqConfigMissionRewards.missionRewardsDict["tutorial"].missionRewardsDict[4];
        int cards = Copies(reward.CardID);

        // Three building kills finish this bonus mission, and its card is paid like a normal
        // reward.
        Run(GameController.GameMode.Mission, 10f, 0, 0, 3, Repeat(GameEvent.BuildingKilled, 3));

        Assert.True(Game.MissionCompletedLastRun);
        Assert.Equal(streak + 1, Missions.FinishedBonusMissionCount);
        Assert.Equal(cards + 1, Copies(reward.CardID));
    }

    [Fact]
    public void MissionPackAfterTheTutorialPaysTheNormalReward()
    {
        AtMission(6);
        // After the tutorial, the client's missions sorted by index must match the server's
        // generated missionDatas one to one by localization id.
        Assert.Equal(Server.Functions.MissionHandler.Instance.missionDatas.Select(d => d.localizationId), Missions.GetMissions().OrderBy(m => m.Index).Select(m => m.LocalizationId));
        Assert.True(Missions.GetMissionByIndex(9).IsBonusMission);
        // Picks the first non-bonus CompleteInOneRunMission from index 6 on; its MissionEventId
        // must name a GameEvent.
        Mission eventMission = Missions.GetMissions().First(m => m is CompleteInOneRunMission && !m.IsBonusMission && m.Index >= 6);
        AtMission(eventMission.Index);
        Mission current = Missions.CurrentActiveMission;
        Assert.Equal(eventMission.LocalizationId, current.LocalizationId);
        // Normal rewards are keyed by index modulo 5, e.g. mission 12 reads entry 2.
        QQMissionReward reward = DorreRioConfigManager.Instance.qqConfigMissionRewards.missionRewardsDict["normal"].missionRewardsDict[current.Index % 5];
        int coins = Coins;
        int gems = Gems;

        // Parses the mission's event id into a GameEvent and sends exactly CompletedCount of them
        // in one run.
        Run(GameController.GameMode.Mission, 10f, 0, 0, 0, Repeat((GameEvent)System.Enum.Parse(typeof(GameEvent), current.MissionEventId), current.CompletedCount));

        Assert.True(Game.MissionCompletedLastRun);
        Assert.Equal(current.Index + 1, Missions.CurrentActiveMissionIndex);
        int runCoins = (int)Game.LastRunResults["coins"];
        // Coins grow by the run's own coins, plus the reward amount only when its type is COINS;
        // gems change only for a GEMS reward.
        Assert.Equal(coins + runCoins + (reward.Type == "COINS" ? (int)reward.Amount : 0), Coins);
        Assert.Equal(gems + (reward.Type == "GEMS" ? (int)reward.Amount : 0), Gems);
    }

    [Fact]
    public void LockedMissionOpensWithTheClassicScoreItAsks()
    {
        Server.Functions.MissionHandler handler = Server.Functions.MissionHandler.Instance;
        // Sets the server's lock window and the unlock value that the config gives for 50 before
        // placing the player at mission 50.
        handler.missionLockIndex = 51;
        handler.missionLastLockIndex = 75;
        handler.missionUnlockValue = DorreRioConfigManager.Instance.qqConfigMissionLocks.GetUnlockValue(50);
        AtMission(50);
        Assert.Equal(50, Missions.NextLockMissionIndex);
        Assert.Equal(60000, Missions.UnlockScoreNeed);

        // The first classic run leaves the lock at 50.
        Run(GameController.GameMode.Classic, 5000f, 0, 0, 0);
        Assert.Equal(50, Missions.NextLockMissionIndex);

        // The second run lifts the lock: the next lock moves to 75 and the one after to 99, the
        // score needed rises to 100000, and the active mission stays 50.
        Run(GameController.GameMode.Classic, 6000f, 0, 0, 0);
        Assert.Equal(75, Missions.NextLockMissionIndex);
        Assert.Equal(99, Missions.NextNextLockMissionIndex);
        Assert.Equal(100000, Missions.UnlockScoreNeed);
        Assert.Equal(50, Missions.CurrentActiveMissionIndex);
    }
}

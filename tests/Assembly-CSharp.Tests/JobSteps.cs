using System;
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using UnityEngine.SceneManagement;
using Xunit;

// Steps the job tests share: the client's singletons, the in-client server, a resync and a run as the game does them.
public static class JobSteps
{
    public static GameController Game { get { return Singleton<GameController>.Instance; } }
    public static GameState State { get { return Singleton<GameState>.Instance; } }
    public static NetworkRequestHandler Client { get { return Singleton<GameController>.Instance.ServerHandler; } }
    /// <summary>
    /// The in-client server's player; its changes reach the client only after SaveGameStates and a
    /// resync.
    /// </summary>
    public static Server.Functions.GameStateProvider Player { get { return Server.Functions.GameStateProvider.Instance; } }

    public static int Gems { get { return State.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS); } }
    public static int Coins { get { return State.Wallet.GetBalanceForCurrency(Wallet.Currency.COINS); } }

    // Gives the server player these balances, then reloads the client.
    public static void SetBalance(double coins, double gems)
    {
        Player.COINS = coins;
        Player.GEMS = gems;
        // Saved before the resync, or the client would reload the old balances.
        Player.SaveGameStates();
        Resync();
        Assert.Equal((int)coins, Coins);
        Assert.Equal((int)gems, Gems);
    }

    // Reloads the client from the server's saved state, as the game does when it is out of sync.
    public static void Resync()
    {
        Game.ClientIsOutOfSync(false, true, true);
        // First wait up to 50 frames for the menu to be left, unasserted, so the next wait cannot
        // pass on the old menu before the reload starts.
        GameFixture.RunUntil(() => SceneTable.LoadedLevelName != "main_menu", 50);
        Assert.True(GameFixture.RunUntil(() => !Game.IsResyncing && SceneTable.LoadedLevelName == "main_menu" && MainMenuController.DoesInstanceExist, 3000), "resync did not return to the main menu");
    }

    // Makes a client call and runs frames until its callback answers.
    public static T Answer<T>(Action<Action<T>> call)
    {
        T result = default(T);
        bool done = false;
        // The result is stored before done is set, so a caller that sees done also sees the
        // result.
        call(r => { result = r; done = true; });
        Assert.True(GameFixture.RunUntil(() => done), "no answer");
        return result;
    }

    public static void Answer(Action<Action> call)
    {
        // Wraps a callback without a value; the bool is only the done signal.
        Answer<bool>(done => call(() => done(true)));
    }

    // Plays a run as the game does: play from the menu, the run's events, then the results as IngameController sends them.
    public static void Run(GameController.GameMode mode, float distance, int diamonds, int enemies, int destruction, params GameEvent[] events)
    {
        GameController.CurrentGameMode = mode;
        Game.GoToRunningScene(false);
        // CardsNotUsedPreviouslyIngame being set is taken as the run scene being ready for events.
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "runner_view" && Game.CardsNotUsedPreviouslyIngame != null, 600), "the run did not start");
        foreach (GameEvent e in events)
        {
            Singleton<EventController>.Instance.EventOccurred(e, null);
        }
        // RunEnded follows the given events and comes before the results, as in a played run.
        Singleton<EventController>.Instance.EventOccurred(GameEvent.RunEnded, null);
        var collected = new Dictionary<IngameCollectables, int>();
        // Every collectable gets a key at 0; only the three counted kinds are then set.
        foreach (IngameCollectables c in Enum.GetValues(typeof(IngameCollectables))) collected[c] = 0;
        collected[IngameCollectables.Diamond] = diamonds;
        collected[IngameCollectables.Enemy] = enemies;
        collected[IngameCollectables.Destruction] = destruction;
        Game.RunningDone(collected, distance);
        Assert.True(GameFixture.RunUntil(() => Game.LastRunResults != null && SceneTable.LoadedLevelName == "main_menu" && MainMenuController.DoesInstanceExist, 600), "the run's results did not arrive");
    }

    // Puts the server's mission chain at the given mission and the player's hearts as given, and reloads the client.
    public static void AtMission(int index, int hearts = 5, int heartMinutesAgo = 0)
    {
        var missions = Server.Functions.MissionHandler.Instance;
        missions.ChangeMissionStatus(new JSONObject { { "missionProgress", index }, { "bonusMissionActive", false }, { "tournamentEnabled", false }, { "gameMode", 1 } });
        // Clearing rewardData keeps an unclaimed reward from an earlier test out of this chain.
        missions.rewardData = null;
        missions.SaveMissionStates();
        Player.hearts = hearts;
        // Moving heartTime back lets the hearts regenerate as though that many minutes had passed.
        Player.heartTime = DateTime.Now.AddMinutes(-heartMinutesAgo).ToString();
        Player.SaveGameStates();
        Resync();
        // Confirms the client read the chain after the resync.
        Assert.Equal(index, State.CurrentWeeklyMissions.CurrentActiveMissionIndex);
    }

    public static GameEvent[] Repeat(GameEvent e, int count)
    {
        return Enumerable.Repeat(e, count).ToArray();
    }
}

/*
 * Plays whole runs from the main menu. TapPlay taps the play buttons, and each test then waits
 * frame by frame for runner_view, acts on the run through IngameController, and waits for the
 * return to main_menu. Results are read from GameController.LastRunResults and compared with the
 * server-side GameStateProvider and MissionHandler and with the client's GameState and Wallet.
 * Tests that change shared settings undo them in a finally block, so later tests in the Game
 * collection start without them. These settings are customizations, selected cards, consumables
 * and registered sequences. Each wait has a frame limit, and the assert message names the step
 * that did not happen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("Game")]
public class RunJobTests
{
    // Taps the main menu's play button and the consumables dialog's play button, as the player starts a run.
    internal static void TapPlay()
    {
        // Waits up to 900 frames for the main menu and its controller, then 10 more frames before
        // the first tap.
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && MainMenuController.DoesInstanceExist, 900));
        PlayerLoop.Run(10);
        GameController.CurrentGameMode = GameController.GameMode.Mission;
        Assert.True(Program.Tap("mission_play_button"));
        PlayerLoop.Run(10);
        Assert.True(Program.Tap("playButton"));
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "runner_view" && IngameController.DoesInstanceExist, 300), "runner_view did not load");
    }

    [Fact]
    public void PlayRunsFromThePlayButtonThroughTheRunnerViewToTheScoreOfLevelEnd()
    {
        GameController game = Singleton<GameController>.Instance;
        Server.Functions.GameStateProvider server = Server.Functions.GameStateProvider.Instance;
        // Hearts in storage before the run. Starting the run must take exactly one.
        int hearts = Singleton<GameState>.Instance.GameTickets.CurrentAmountInStorage;
        // Server coins before the run, used to check that level end adds exactly the run's coins.
        double serverCoins = server.COINS;

        TapPlay();
        Assert.Equal(hearts - 1, Singleton<GameState>.Instance.GameTickets.CurrentAmountInStorage);
        IngameController run = IngameController.Instance;
        // The wait treats an x below -2 as the hero having run.
        Assert.True(GameFixture.RunUntil(() => run.Player != null && run.Player.transform.position.x < -2f, 300), "the hero did not run");
        Assert.NotNull(game.CardsNotUsedPreviouslyIngame);
        // More than one child under the world generator means the world was generated beyond its
        // root.
        Assert.True(run.worldGenerator.transform.childCount > 1, "the world did not generate");

        // without collisions the hero falls into the first gap; the run ends as the code ends it
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && game.LastRunResults != null, 1200), "the run did not end with level/end");
        Dictionary<string, float> results = game.LastRunResults;
        Assert.True(results["distance"] > 0);
        // The score is the sum of its three parts, for example 120 + 40 + 5 = 165.
        Assert.Equal(results["distanceScore"] + results["diamondScore"] + results["destruction"], results["score"]);
        // Coins are the score divided by diamondsPerCoin, truncated and capped at 1000. For
        // example, a score of 165 with 10 per coin gives 16, while a score of 20000 gives 1000
        // rather than 2000.
        Assert.Equal(System.Math.Min((int)(results["score"] / DorreRioConfigConfig.diamondsPerCoin), 1000), (int)results["coins"]);
        // Server coins grow by exactly the run's coins, and the client wallet shows the same
        // balance as a whole number.
        Assert.Equal(serverCoins + results["coins"], server.COINS);
        Assert.Equal((int)server.COINS, Singleton<GameState>.Instance.Wallet.GetBalanceForCurrency(Wallet.Currency.COINS));
    }

    [Fact]
    public void ReviveInTheRunCostsTheConfiguredGemsAndTheHeroRunsOn()
    {
        Singleton<CustomSequenceManager>.Instance.MarkCustomSequenceDone(typeof(TutorialSequenceUpgradeCard).ToString());
        Server.Functions.GameStateProvider server = Server.Functions.GameStateProvider.Instance;
        GameState state = Singleton<GameState>.Instance;
        // The first revive's cost (index 0) must be in gems, and the player must be able to afford
        // it.
        GameConfigurationData.ResourceCost cost = state.ConfigurationData.GetCostForRevive(0);
        Assert.Equal(ResourceType.GEMS, cost.type);
        int gems = state.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS);
        Assert.True(gems >= cost.amount);

        TapPlay();
        IngameController run = IngameController.Instance;
        IngameDialogManager dialogs = run.dialogManager;
        // The revive offer comes as the resurrect dialog in the run's dialog stack, and the hero
        // is dead by then.
        Assert.True(GameFixture.RunUntil(() => dialogs.IsDialogAlreadyInStack(dialogs.resurrect.name), 900), "the revive dialog was not offered");
        Assert.Equal(BattleEntity.EntityVitalityStatus.Dead, run.Player.VitalityStatus);

        // The tap revives the hero at once. The gem charge is checked after 5 frames, in both the
        // wallet and the server.
        Assert.True(Program.Tap("reviveButton"));
        Assert.Equal(BattleEntity.EntityVitalityStatus.Alive, run.Player.VitalityStatus);
        PlayerLoop.Run(5);
        Assert.Equal(gems - cost.amount, state.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS));
        Assert.Equal(gems - cost.amount, (int)server.GEMS);

        // below the kill height, with no gap fill to land on, the hero dies again; the player lets the offer run out
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && Singleton<GameController>.Instance.LastRunResults != null, 1800), "the run did not end");
    }

    [Fact]
    public void WearingTheJuggGirlSetGivesTheHeroFourJumpsAndTheExtraScore()
    {
        GameController game = Singleton<GameController>.Instance;
        string[] set = { "HeroJuggHatGirl", "HeroJuggChestGirl", "HeroJuggHandGirl", "HeroJuggFootGirlShoe" };
        string[] parts = { "head", "body", "arms", "feet" };
        // Each item goes to the body part at the same index.
        for (int i = 0; i < set.Length; i++) game.SelectedCustomizations[parts[i]] = set[i];
        // the set is jugg's: the run drops items of another hero
        Singleton<GameState>.Instance.EquippedCard = "1001";
        try
        {
            TapPlay();
            Assert.True(GameFixture.RunUntil(() => IngameController.Instance.Player != null, 120));
            Assert.Equal("hero_jugg_ingame(Clone)", IngameController.Instance.Player.name);
            Assert.Equal(4, IngameController.Instance.Player.MaxJumps);
            // Four jumps and a scoreExtra of 1.1 are the effects the set is expected to give.
            Assert.Equal(1.1f, game.scoreExtra);
            Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && game.LastRunResults != null, 1800), "the run did not end");
        }
        finally
        {
            // Undoes the equipped card and the customizations on the client and on the server
            // handler, so later tests do not run with this set. A few frames let the request go
            // out.
            Singleton<GameState>.Instance.EquippedCard = "";
            game.SelectedCustomizations.Clear();
            game.ServerHandler.SetActiveCustomizationItems(game.SelectedCustomizations, null);
            PlayerLoop.Run(5);
        }
    }

    [Fact]
    public void ExerciseRunIsScoredLocallyByDistanceDiamondsAndDestructionWithoutCoins()
    {
        GameController game = Singleton<GameController>.Instance;
        GameConfigurationData config = Singleton<GameState>.Instance.ConfigurationData;
        // Scores a run through LocalRequestHandler.RunningDone directly, with no scene involved,
        // after first resetting its local state.
        LocalRequestHandler local = game.GameStateRequestHandler.LocalRequestHandler;
        local.InitializeLocalState();
        int coins = Singleton<GameState>.Instance.Wallet.GetBalanceForCurrency(Wallet.Currency.COINS);
        Dictionary<IngameCollectables, int> collected = new Dictionary<IngameCollectables, int>
        {
            { IngameCollectables.Diamond, 20 }, { IngameCollectables.Destruction, 3 }, { IngameCollectables.Enemy, 2 }, { IngameCollectables.Gem, 0 }
        };

        // A distance of 12.5 is reported as 13. With the arguments used here the total score comes
        // out as twice the sum of its parts.
        local.RunningDone(collected, false, false, 12.5f, 0, new HashSet<CardDefinition>(), 2f, 1f, null);

        Dictionary<string, float> results = game.LastRunResults;
        // Each part score is rounded up. For example, a DistanceScoreMultiplier of 2 turns 12.5
        // into 25, and 1.5 turns 12.5 into 18.75, which becomes 19.
        int distanceScore = Mathf.CeilToInt(12.5f * config.DistanceScoreMultiplier);
        int diamondScore = Mathf.CeilToInt(20 * config.DiamondScoreMultiplier);
        Assert.Equal(13, results["distance"]);
        Assert.Equal(distanceScore, results["distanceScore"]);
        Assert.Equal(diamondScore, results["diamondScore"]);
        Assert.Equal(5, results["destructionScore"]);
        // For example, 25 + 20 + 5 = 50 gives a score of 100.
        Assert.Equal(2 * (distanceScore + diamondScore + 5), results["score"]);
        // This run pays no coins, and the wallet stays the same.
        Assert.Equal(0, results["coins"]);
        Assert.Equal(coins, Singleton<GameState>.Instance.Wallet.GetBalanceForCurrency(Wallet.Currency.COINS));
    }

    [Fact]
    public void TheDiamondBugMultipliesTheRunsDiamondsAndTheFatChickenRunsAlong()
    {
        GameController game = Singleton<GameController>.Instance;
        Server.Functions.CardStorage cards = Server.Functions.CardStorage.Instance;
        // Adds one copy each of cards 25 and 3 on the server and resyncs, so the client sees them
        // as owned before selecting them.
        cards.AddCard("25", 1);
        cards.AddCard("3", 1);
        cards.SaveCardState();
        JobSteps.Resync();
        Assert.True(Singleton<GameState>.Instance.GetCardLevel("25") > 0, "the client did not reload the cards");
        try
        {
            Assert.True(game.SelectCard(CardDefinitions.GetDefinitionForCardId("25")));
            Assert.True(game.SelectCard(CardDefinitions.GetDefinitionForCardId("3")));
            TapPlay();
            IngameController run = IngameController.Instance;
            // Waits until the multiplier moves away from 1, then checks that it equals card 25's
            // primary attribute.
            Assert.True(GameFixture.RunUntil(() => run.diamondCountMultiplier != 1f, 300), "the diamond bug did not activate");
            Assert.Equal(Singleton<GameState>.Instance.CalculateCardPrimaryAttribute("25"), run.diamondCountMultiplier);
            Assert.NotNull(GameObject.Find("FatChickenCompanion(Clone)"));
            Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && game.LastRunResults != null, 1800), "the run did not end");
        }
        finally
        {
            // Clears the selection so later runs start with no cards selected.
            game.SelectedCards.Clear();
        }
    }

    [Fact]
    public void StompingTheMissionsEnemiesInTheRunCompletesItAndLevelEndGivesItsReward()
    {
        GameController game = Singleton<GameController>.Instance;
        GameState state = Singleton<GameState>.Instance;
        Server.Functions.GameStateProvider server = Server.Functions.GameStateProvider.Instance;
        Server.Functions.MissionHandler missions = Server.Functions.MissionHandler.Instance;
        JobSteps.AtMission(1);
        Mission mission = state.CurrentWeeklyMissions.CurrentActiveMission;
        Assert.Equal("MissionStompEnemies", mission.LocalizationId);
        // Server coins before the run, so level end's coins can be isolated.
        double coins = server.COINS;
        // the second tutorial mission rewards a llama card
        System.Func<int> llamas = () => state.GetCardLevel("2") > 0 ? state.GetCardCount("2") + 1 : 0;
        // The lambda counts 0 when card 2 is not owned, and otherwise its spares plus the one copy
        // behind the level.
        int llamasBefore = llamas();

        TapPlay();
        IngameController run = IngameController.Instance;
        Assert.True(GameFixture.RunUntil(() => run.DistanceTravelled > 0, 300), "the run did not start");
        int stomped = 0;
        // Damages enemies the world has already generated, up to the mission's CompletedCount.
        // Only hits for which TakeDamage returns true are counted.
        foreach (ActiveBattleEntity enemy in run.worldGenerator.GetComponentsInChildren<ActiveBattleEntity>())
        {
            if (enemy.entityType == ActiveBattleEntity.EntityType.Enemy && stomped < mission.CompletedCount && enemy.TakeDamage(run.Player.damage, run.Player, BattleEntity.DamageSourceType.EnemyDefault))
            {
                stomped++;
            }
        }
        Assert.Equal(mission.CompletedCount, stomped);
        // CurrentCount must match the number of stomps, so each counted hit advanced the mission.
        Assert.Equal(mission.CompletedCount, mission.CurrentCount);
        Assert.True(state.CurrentWeeklyMissions.IsCurrentMissionCompleted);
        Assert.True(run.GetCollectedResourceCount(IngameCollectables.Enemy) > 0);

        // the mission completed menu pauses the run; continuing ends it
        Assert.True(GameFixture.RunUntil(() => GameObject.Find("continueButton") != null, 60), "the mission completed menu did not show");
        Assert.True(Program.Tap("continueButton"));
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && game.LastRunResults != null, 600), "the run did not end");
        // After level end, the server's MissionHandler and the client both move on to mission
        // index 2.
        Assert.True(game.MissionCompletedLastRun);
        Assert.Equal(2, (int)missions.missionIndex);
        Assert.Equal(2, state.CurrentWeeklyMissions.CurrentActiveMissionIndex);
        Assert.Equal(coins + game.LastRunResults["coins"], server.COINS);
        // The server gains only the run's coins, and the card reward adds one llama copy.
        Assert.Equal(llamasBefore + 1, llamas());
    }

    [Fact]
    public void CollectingTheMissionsDiamondsCompletesItAndTheWatchedAdPaysItsRewardAgain()
    {
        GameController game = Singleton<GameController>.Instance;
        GameState state = Singleton<GameState>.Instance;
        Server.Functions.GameStateProvider server = Server.Functions.GameStateProvider.Instance;
        Server.Functions.MissionHandler missions = Server.Functions.MissionHandler.Instance;
        JobSteps.AtMission(2);
        Mission mission = state.CurrentWeeklyMissions.CurrentActiveMission;
        Assert.Equal("MissionCollectDiamonds", mission.LocalizationId);
        double coins = server.COINS;

        TapPlay();
        IngameController run = IngameController.Instance;
        Assert.True(GameFixture.RunUntil(() => run.DistanceTravelled > 0, 300), "the run did not start");
        // the hero picks up the diamonds the world spawns ahead of it
        Assert.True(GameFixture.RunUntil(() =>
        {
            // Each frame collects every diamond currently in the world until the mission
            // completes, then stops collecting.
            foreach (CollectableResource diamond in run.worldGenerator.GetComponentsInChildren<CollectableResource>())
            {
                if (!mission.IsCompleted) diamond.Collect(run.Player);
            }
            return mission.IsCompleted;
        }, 300), "the diamonds did not complete the mission");
        int diamonds = run.GetCollectedResourceCount(IngameCollectables.Diamond);
        // More diamonds than the target may be picked up in the same frame.
        Assert.True(diamonds >= mission.CompletedCount);

        Assert.True(GameFixture.RunUntil(() => GameObject.Find("continueButton") != null, 60), "the mission completed menu did not show");
        Assert.True(Program.Tap("continueButton"));
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && game.LastRunResults != null, 600), "the run did not end");
        Dictionary<string, float> results = game.LastRunResults;
        // The result's diamonds are the collected count rounded up to a multiple of 10. For
        // example, 23 gives 30 and 20 stays 20.
        Assert.Equal((diamonds + 9) / 10 * 10, (int)results["diamonds"]);
        // Compared to 3 decimal places because both sides are float products.
        Assert.Equal(results["diamonds"] * DorreRioConfigConfig.diamondScoreMultiplier, results["diamondScore"], 3);
        // the third tutorial mission rewards 300 coins
        Assert.Equal(coins + results["coins"] + 300, server.COINS);

        // the score screen's ad, once watched, asks for the double reward
        bool doubled = false;
        // Once the ad is watched, the mission reward is paid a second time, 300 more coins, and
        // the wallet matches the server.
        game.ServerHandler.ScoreScreenAdWatched(ok => doubled = ok);
        Assert.True(GameFixture.RunUntil(() => doubled, 60), "levelEndDouble was not answered");
        Assert.Equal(coins + results["coins"] + 600, server.COINS);
        Assert.Equal((int)server.COINS, state.Wallet.GetBalanceForCurrency(Wallet.Currency.COINS));
    }

    [Fact]
    public void AbortingThroughThePauseDialogDropsTheRunWithoutLevelEndAndResyncs()
    {
        GameController game = Singleton<GameController>.Instance;
        Server.Functions.GameStateProvider server = Server.Functions.GameStateProvider.Instance;
        double coins = server.COINS;

        TapPlay();
        IngameController run = IngameController.Instance;
        Assert.True(GameFixture.RunUntil(() => run.DistanceTravelled > 0, 300), "the run did not start");
        // The tap pauses the run at once. The abort dialog appears within 30 frames and gets 2
        // more frames before its button is tapped.
        Assert.True(Program.Tap("PauseButton"));
        Assert.True(run.Paused);
        Assert.True(GameFixture.RunUntil(() => GameObject.Find("abortButton") != null, 30), "the abort dialog did not show");
        PlayerLoop.Run(2);
        Assert.True(Program.Tap("abortButton"));
        // The hero's object is deactivated as soon as abort is tapped.
        Assert.False(run.Player.gameObject.activeSelf);

        // the client drops the run and loads the player again from the server
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && MainMenuController.DoesInstanceExist && !game.IsResyncing, 1200), "the client did not return to the main menu");
        // No results and unchanged server coins show that no level end was sent. The time scale is
        // back to 1 after the pause.
        Assert.Null(game.LastRunResults);
        Assert.Equal(coins, server.COINS);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheFirstRunTutorialBringsTheFallenHeroBackUntilTheMissionIsDone()
    {
        GameController game = Singleton<GameController>.Instance;
        GameState state = Singleton<GameState>.Instance;
        CustomSequenceManager sequences = Singleton<CustomSequenceManager>.Instance;
        Server.Functions.MissionHandler missions = Server.Functions.MissionHandler.Instance;
        JobSteps.AtMission(1);
        Mission mission = state.CurrentWeeklyMissions.CurrentActiveMission;
        // A fresh tutorial sequence is registered for this test only and unregistered in finally.
        IngameTutorialSequence tutorial = new GameObject("ingame_tutorial").AddComponent<IngameTutorialSequence>();
        sequences.RegisterCustomSequences(new CustomSequence[] { tutorial });
        try
        {
            // the game's start takes a new player straight into the tutorial run
            sequences.CustomSequenceEventOccurred(CustomSequenceManager.TutorialEventGameStarted);
            Assert.True(sequences.IsCustomSequenceActive(typeof(IngameTutorialSequence).ToString()));
            Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "runner_view" && IngameController.DoesInstanceExist, 300), "runner_view did not load");
            IngameController run = IngameController.Instance;
            bool respawned = false;
            // Set once runner_view exists, so the flag records the tutorial manager's resurrection
            // of the hero.
            IngameTutorialManager.Instance.PlayerResurrectedListeners += () => respawned = true;

            // its notes come first, then the run; the fall does not end it, the hero comes back behind where it fell
            Assert.True(GameFixture.RunUntil(() => run.DistanceTravelled > 0, 600), "the tutorial run did not start");
            Assert.True(GameFixture.RunUntil(() => run.Player.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive, 300), "the hero did not fall");
            // Records the x where the hero fell. After coming back it must be more than 50 units
            // further along x.
            float fellAt = run.playerTarget.transform.position.x;
            Assert.True(GameFixture.RunUntil(() => respawned, 900), "the hero did not come back");
            Assert.Equal(BattleEntity.EntityVitalityStatus.Alive, run.Player.VitalityStatus);
            Assert.True(run.Player.transform.position.x > fellAt + 50f);
            Assert.Null(game.LastRunResults);

            // completing the mission ends the tutorial, and the run ends as a mission run
            Assert.True(GameFixture.RunUntil(() =>
            {
                // Each frame damages every enemy in the world until the mission completes, then
                // stops.
                foreach (ActiveBattleEntity enemy in run.worldGenerator.GetComponentsInChildren<ActiveBattleEntity>())
                {
                    if (enemy.entityType == ActiveBattleEntity.EntityType.Enemy && !mission.IsCompleted) enemy.TakeDamage(run.Player.damage, run.Player, BattleEntity.DamageSourceType.EnemyDefault);
                }
                return mission.IsCompleted;
            }, 600), "the stomps did not complete the mission");
            // Completing the mission marks the tutorial done, and no custom sequence stays active.
            Assert.True(sequences.IsCustomSequenceDone(typeof(IngameTutorialSequence).ToString()));
            Assert.False(sequences.IsCustomSequenceActive());
            Assert.True(GameFixture.RunUntil(() => GameObject.Find("continueButton") != null, 60), "the mission completed menu did not show");
            Assert.True(Program.Tap("continueButton"));
            Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && game.LastRunResults != null, 600), "the run did not end");
            Assert.True(game.MissionCompletedLastRun);
        }
        finally
        {
            sequences.UnRegisterCustomSequences(new CustomSequence[] { tutorial });
        }
    }

    [Fact]
    public void ThePowerupConsumableLengthensPowerupsAndMakesThemMoreFrequentInTheRun()
    {
        GameController game = Singleton<GameController>.Instance;
        // The consumable is activated before the tap, and finally clears all consumables so later
        // runs start without it.
        game.ConsumableManager.ActivateConsumable(ConsumablesStorage.ConsumableType.PowerupBoost);
        try
        {
            TapPlay();
            IngameController run = IngameController.Instance;
            // The interval is read right after runner_view loads and before the run moves. Once
            // the run moves it must be halved, and powerup duration gets an extra of 2.
            float interval = PowerupController.Instance.timeInterval;
            Assert.True(GameFixture.RunUntil(() => run.DistanceTravelled > 0, 300), "the run did not start");
            Assert.Equal(2f, run.PowerupDurationExtra);
            Assert.Equal(interval * 0.5f, PowerupController.Instance.timeInterval);
            Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && game.LastRunResults != null, 1800), "the run did not end");
            // The run uses up the consumable.
            Assert.False(game.ConsumableManager.IsConsumableActive(ConsumablesStorage.ConsumableType.PowerupBoost));
        }
        finally
        {
            game.ConsumableManager.Clear();
        }
    }

    [Fact]
    public void PowerupFliersOfTheRunBringTheirPowerupsToTheHero()
    {
        TapPlay();
        IngameController run = IngameController.Instance;
        PowerupController powerups = PowerupController.Instance;
        Assert.True(GameFixture.RunUntil(() => run.Player != null && run.DistanceTravelled > 0, 300), "the run did not start");
        Assert.NotEmpty(powerups.powerupFliers);
        foreach (Flyer prototype in powerups.powerupFliers)
        {
            // Spawns each flyer prototype at its computed spawn position and collects it for the
            // hero. The powerup object, found by name, must then be parented to the hero.
            Flyer flyer = powerups.SpawnPowerupFlyer(prototype, powerups.CalculateSpawnPositionForPowerup(prototype));
            PowerupCollectable collectable = (PowerupCollectable)flyer.collectable;
            Assert.True(collectable.Collect(run.Player));
            Assert.Same(run.Player.transform, GameObject.Find(collectable.powerup.name).transform.parent);
        }
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && Singleton<GameController>.Instance.LastRunResults != null, 1800), "the run did not end");
    }

    [Fact]
    public void TheAirDashTakesTheHerosInputForTheDashAndGivesItBack()
    {
        TapPlay();
        IngameController run = IngameController.Instance;
        Assert.True(GameFixture.RunUntil(() => run.Player != null && run.DistanceTravelled > 0, 300), "the run did not start");
        // Gives the hero only the booster of the card whose PrefabID is AirDash, and activates it.
        CardDefinition card = CardDefinitions.CardDefinitionsList.Find(definition => definition.PrefabID == "AirDash");
        Dictionary<string, Booster> prototypes = new Dictionary<string, Booster> { { card.ID, run.boosters.GetPrototypeBooster(card.PrefabID) } };
        run.boosters.InstantiateBoostersToHero(run.Player.gameObject, prototypes)[0].Activate();

        // a jump in the air with no jumps left dashes
        run.Player.JumpsAvailable = 0;
        run.Player.StartCoroutine(run.Player.Jump());
        // One frame is enough for the dash to take the hero's input. RunUntil then waits up to 600
        // frames for the input to be given back.
        PlayerLoop.Step();
        Assert.True(run.Player.PlayerInputDisabled);
        Assert.True(GameFixture.RunUntil(() => !run.Player.PlayerInputDisabled, 600), "the dash kept the input");
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && Singleton<GameController>.Instance.LastRunResults != null, 1800), "the run did not end");
    }

    [Fact]
    public void EveryCardsBoosterGoesOnTheRunsHeroAndTheRunGoesOn()
    {
        TapPlay();
        IngameController run = IngameController.Instance;
        Assert.True(GameFixture.RunUntil(() => run.Player != null && run.DistanceTravelled > 0, 300), "the run did not start");
        Dictionary<string, Booster> prototypes = new Dictionary<string, Booster>();
        // Takes a prototype for every card except Hero and Jugg types, keyed by card id. None of
        // them may be missing.
        foreach (CardDefinition card in CardDefinitions.CardDefinitionsList)
        {
            if (card.Type != CardDefinition.CardType.Hero && card.Type != CardDefinition.CardType.Jugg)
                prototypes[card.ID] = run.boosters.GetPrototypeBooster(card.PrefabID);
        }
        Assert.DoesNotContain(null, prototypes.Values);
        // Console output is captured while the boosters run, and restored in finally. Any logged
        // "Exception" then fails the test with the captured text.
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        try
        {
            // as the run's start does: instantiate to the hero, later (after the start cutscene) activate, then run on
            List<Booster> boosters = run.boosters.InstantiateBoostersToHero(run.Player.gameObject, prototypes);
            PlayerLoop.Run(120);
            foreach (Booster booster in boosters)
            {
                booster.Activate();
                // A FollowingCharacterSpawner must have created a companion named after its
                // booster.
                if (booster is FollowingCharacterSpawner) Assert.NotNull(GameObject.Find(booster.name + "Companion(Clone)"));
            }
            float distance = run.DistanceTravelled;
            PlayerLoop.Run(600);
            // The hero must cover more than 10 more units in 600 frames with every booster on it.
            Assert.True(run.DistanceTravelled > distance + 10, "the run did not go on");
            foreach (Booster booster in boosters)
            {
                Assert.Same(run.Player.transform, booster.transform.parent);
                // Each booster's type must be the first type that Program.BoosterPrefabs lists for
                // its prototype's name.
                Assert.Equal(Program.BoosterPrefabs[prototypes[booster.BoosterCardId].name][0], booster.GetType());
            }
            // Every prototype must have produced exactly one booster on the hero.
            Assert.Equal(prototypes.Count, boosters.Count);
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Assert.False(log.ToString().Contains("Exception"), log.ToString());
        // the boosters keep the hero going: leave the run through the pause dialog
        Assert.True(Program.Tap("PauseButton"));
        Assert.True(GameFixture.RunUntil(() => GameObject.Find("abortButton") != null, 30), "the abort dialog did not show");
        PlayerLoop.Run(2);
        Assert.True(Program.Tap("abortButton"));
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && MainMenuController.DoesInstanceExist && !Singleton<GameController>.Instance.IsResyncing, 1200), "the run did not end");
    }
}

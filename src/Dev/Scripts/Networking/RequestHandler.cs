/*
 * Sends game requests to a network handler or a local handler, and switches to offline play when a
 * network request fails. Each network call gets a fail callback that logs the error and asks the
 * game controller whether offline mode is allowed. If it is, IsOnline is set false and the same
 * request is repeated locally; if not, a fatal error is raised. Going offline creates local state
 * when none exists, drops pending network transactions and starts a network check. The health
 * sensor is told to poll while IsOnline is false, and DoNetworkCheck passes one sensor result on
 * to NetworkStatusListeners.
 */
using System.Collections.Generic;
using System;

public class RequestHandler
{
    public delegate void NetworkStatusUpdated(bool connected);

    public NetworkRequestHandler NetworkRequestHandler { get; private set; }
    public LocalRequestHandler LocalRequestHandler { get; private set; }

    private readonly NetworkHealthSensor networkSensor;

    /// <summary>
    /// Starts true, so requests go to the network until a failure or a caller sets it false.
    /// </summary>
    private bool isOnline = true;

    public event NetworkStatusUpdated NetworkStatusListeners;

    public bool IsOnline
    {
        get { return isOnline; }
        set
        {
            // Going offline: local state must exist before the local handler serves requests, and
            // pending network transactions are cleared and blocked so none stay queued while
            // offline.
            if (!value)
            {
                LocalGameState localgState = LocalRequestHandler.LocalGameStateHandler.GetLocalGameState();
                if (localgState == null)
                {
                    LocalRequestHandler.InitializeLocalState();
                }

                NetworkRequestHandler.ClearAllPendingTransactions();
                NetworkRequestHandler.AllowPendingTransactions = false;

                SceneSingleton<NetworkHealthSensor>.Instance.TryNetworkCheck();

            } else
            {
                NetworkRequestHandler.AllowPendingTransactions = true;
            }
            // The value is stored last, after the side effects, so setting the same value again
            // repeats them.
            isOnline = value;
        }
    }

    public RequestHandler(NetworkRequestHandler networkRequestHandler, LocalRequestHandler localRequestHandler)
    {
        networkSensor = SceneSingleton<NetworkHealthSensor>.Instance;
        NetworkRequestHandler = networkRequestHandler;
        LocalRequestHandler = localRequestHandler;
        // Registers ShouldDoNetworkPolling, which is true only while offline.
        networkSensor.AddNetworkPollingRule(ShouldDoNetworkPolling);
    }

    public void DoNetworkCheck()
    {
        // Removing before adding keeps a single subscription however often this is called, and
        // OnlineStatusUpdated unsubscribes itself after the first result.
        networkSensor.OnNetworkStatusUpdatedListeners -= OnlineStatusUpdated;
        networkSensor.OnNetworkStatusUpdatedListeners += OnlineStatusUpdated;
        networkSensor.TryNetworkCheck();
    }

    public void StartRunning(IEnumerable<CardDefinition> selectedCards, Dictionary<ConsumablesStorage.ConsumableType, int> usedConsumables)
    {
        // Exercise mode never touches the network.
        if (GameController.CurrentGameMode == GameController.GameMode.Exercise)
        {
            LocalRequestHandler.StartRunning(selectedCards, usedConsumables);
            return;
        }

        Action<string, AbstractServiceRequest> failHandler = (error, request) =>
        {
            if (DoOfflineModeTransitionCommon(error))
            {
                LocalRequestHandler.StartRunning(selectedCards, usedConsumables);
            }
        };

        NetworkRequestHandler.StartRunning(selectedCards, usedConsumables, failHandler);
    }

    public void RunningDone(GameController.GameMode gameMode, Dictionary<IngameCollectables, int> collectablesGained, bool tournamentEnabled, bool bonusMissionActive, float distance, int newWeeklyMissionProgress, HashSet<CardDefinition> usedCards, float scoreExtra, float coinExtra, List<string> friendList)
    {
        Action<string, AbstractServiceRequest> failHandler = (error, request) =>
        {
            if (DoOfflineModeTransitionCommon(error))
            {
                LocalRequestHandler.RunningDone(collectablesGained, tournamentEnabled, bonusMissionActive, distance, newWeeklyMissionProgress, usedCards, scoreExtra, coinExtra, friendList);
            }
        };

        NetworkRequestHandler.RunningDone(collectablesGained, tournamentEnabled, bonusMissionActive, distance, newWeeklyMissionProgress, usedCards, friendList, (byte)gameMode, Singleton<GameState>.Instance.EquippedCard, scoreExtra, coinExtra, failHandler);
    }

    public void Revive(int coins, int gems, int reviveCount, Action<bool> callback)
    {
        // Both balances are deducted here before either handler runs, and they stay deducted on
        // the offline fallback path.
        Singleton<GameState>.Instance.Wallet.ModifyBalanceForCurrency(Wallet.Currency.GEMS, -gems);
        Singleton<GameState>.Instance.Wallet.ModifyBalanceForCurrency(Wallet.Currency.COINS, -coins);

        Action<string, AbstractServiceRequest> failHandler = (error, request) =>
        {
            if (DoOfflineModeTransitionCommon(error))
            {
                LocalRequestHandler.Revive(coins, gems, reviveCount, callback);
            }
        };

        // Unlike StartRunning and RunningDone, Revive checks IsOnline itself and goes straight to
        // the local handler when offline.
        if (IsOnline)
        {
            NetworkRequestHandler.Revive(coins, gems, reviveCount, callback, failHandler);
        }
        else
        {
            LocalRequestHandler.Revive(coins, gems, reviveCount, callback);
        }
    }

    public void ScoreScreenAdWatched(Action<bool> callback)
    {
        NetworkRequestHandler.ScoreScreenAdWatched(callback);
    }

    private bool ShouldDoNetworkPolling()
    {
        return !this.IsOnline;
    }

    /// <summary>
    /// Returns whether the caller should repeat its request locally; false means a fatal error was
    /// raised instead.
    /// </summary>
    private bool DoOfflineModeTransitionCommon(string error)
    {
        LogNetworkError(error);
        bool isEligibleForOfflineMode = Singleton<GameController>.Instance.IsEligibleForOfflineMode();
        if (isEligibleForOfflineMode)
        {
            IsOnline = false;
        }
        else
        {
            Singleton<GameController>.Instance.FatalErrorOccurred(error, true, "GenericErrorDesc");
        }

        return isEligibleForOfflineMode;
    }

    private void OnlineStatusUpdated(bool connected)
    {
        this.networkSensor.OnNetworkStatusUpdatedListeners -= this.OnlineStatusUpdated;
        if (NetworkStatusListeners != null)
        {
            NetworkStatusListeners(connected);
        }
    }

    private void LogNetworkError(string error)
    {
    }
}

/*
 * Offline counterpart of the server calls: each method updates the persisted LocalGameState and
 * the shared GameState singleton, then hands GameController the result a server would have sent.
 * InitializeLocalState creates the local state from the current global values. StartRunning and
 * RunningDone bracket a run, and Revive charges its cost. Changes are recorded as deltas (coins,
 * gems) and bests so they can be sent later. Each method saves the local state before it returns
 * or notifies the controller.
 */
using Boomlagoon.JSON;
using System.Collections.Generic;
using UnityEngine;


public class LocalRequestHandler
{
    private readonly LocalGameStateHandler localGameStateHandler;
    public LocalGameStateHandler LocalGameStateHandler
    {
        get { return localGameStateHandler; }
    }

    public LocalRequestHandler(LocalGameStateHandler lgsh)
    {
        localGameStateHandler = lgsh;
    }

    /// <summary>
    /// Only cards the player owns at level 1 or higher are stored as last used; other selected
    /// cards are dropped. An empty JSONObject stands in for the server's start response.
    /// </summary>
    public void StartRunning(IEnumerable<CardDefinition> selectedCards, Dictionary<ConsumablesStorage.ConsumableType, int> usedConsumables)
    {
        var state = localGameStateHandler.GetLocalGameState();
        state.Hearts = Singleton<GameState>.Instance.GameTickets.CurrentAmountInStorage;
        state.HeartTimeString = TimeManager.ParseTimeToString(Singleton<GameState>.Instance.GameTickets.GetStartedRegeneratingTime());
        var cards = new List<string>();
        foreach (var card in selectedCards)
        {
            if (Singleton<GameState>.Instance.OwnedCards.GetCardLevel(card.ID) > 0)
            {
                cards.Add(card.ID);
            }
        }
        state.LastUsedCards = cards;
        localGameStateHandler.SaveLocalGameState();
        Singleton<GameController>.Instance.HandleRunningStartResponse(new JSONObject());
    }

    public void RunningDone(Dictionary<IngameCollectables, int> collectablesGained, bool tournamentEnabled, bool bonusMissionActive, float distance, int newWeeklyMissionProgress, HashSet<CardDefinition> usedCards, float scoreExtra, float coinExtra, List<string> friendList)
    {
        var state = this.localGameStateHandler.GetLocalGameState();

        int overallScore;
        bool highScore = false;

        int distanceScore, diamondScore, destructionScore, coinsReceived;
        this.CalculateReceivedCoinsAndScores(collectablesGained, distance, out coinsReceived, out distanceScore, out diamondScore, out destructionScore, out overallScore);
        coinsReceived = 0;

        // The multiplier is applied after all parts are summed and the product is truncated to
        // int, e.g. 211 * 1.5 = 316.5 becomes 316.
        overallScore = (int)(overallScore * scoreExtra);

        // The stored best distance keeps only the whole part of the float, e.g. 87.9 is saved as
        // 87.
        if (distance > state.BestDistance)
        {
            state.BestDistance = (int)distance;
        }

        // The global best score is compared only once the offline-session best is beaten, and
        // "highscore" becomes true only when both are exceeded.
        if (overallScore > state.BestScoreInOfflineSession)
        {
            state.BestScoreInOfflineSession = overallScore;
            if (overallScore > Singleton<GameState>.Instance.BestScore)
            {
                Singleton<GameState>.Instance.BestScore = overallScore;
                highScore = true;
            }
        }

        state.CoinsDelta += coinsReceived;

        Singleton<GameState>.Instance.Wallet.ModifyBalanceForCurrency(Wallet.Currency.COINS, coinsReceived);

        this.localGameStateHandler.SaveLocalGameState();

        // The result is wrapped under "got" in the shape RunningResultsReceived reads. The Diamond
        // and Destruction entries must exist in collectablesGained, or the indexer throws.
        var json = new JSONObject();

        var valueObject = new JSONObject()
        {
            {"distance", Mathf.Ceil(distance)},
			{"gems", 0},
			{"coins", coinsReceived},
			{"diamonds", collectablesGained[IngameCollectables.Diamond]},
			{"destruction", collectablesGained[IngameCollectables.Destruction]},
			{"score", overallScore},
			{"destructionScore", destructionScore},
			{"distanceScore", distanceScore},
			{"diamondScore", diamondScore},
			{"highscore", highScore},
		};
        json.Add("got", valueObject);

        Singleton<GameController>.Instance.RunningResultsReceived(json, usedCards);
    }

    /// <summary>
    /// The cost is only subtracted from the local deltas and the callback always reports success;
    /// nothing checks that the player can afford it.
    /// </summary>
    public void Revive(int coins, int gems, int reviveCount, System.Action<bool> callback)
    {
        var localGameState = localGameStateHandler.GetLocalGameState();
        localGameState.CoinsDelta -= coins;
        localGameState.GemsDelta -= gems;
        localGameStateHandler.SaveLocalGameState();
        if (callback != null)
            callback(true);
    }

    public void InitializeLocalState()
    {
        var lastUsedCards = new List<string>();
        foreach (var card in Singleton<GameController>.Instance.SelectedCards)
            lastUsedCards.Add(card.ID);

        this.localGameStateHandler.CreateLocalGameState(
            Singleton<GameState>.Instance.BestRunningDistance,
            Singleton<GameState>.Instance.GameTickets.CurrentAmountInStorage,
            Singleton<GameController>.Instance.SocialController.AnySocialProviderLoggedIn(),
            TimeManager.ParseTimeToString(Singleton<GameState>.Instance.GameTickets.GetStartedRegeneratingTime()), lastUsedCards);
        localGameStateHandler.SaveLocalGameState();
    }

    /// <summary>
    /// Distance and diamond scores are rounded up, while destruction is the raw sum of Destruction
    /// and Enemy counts, so all three keys must be present. Example: distance 100 with multiplier 2
    /// gives 200, 3 diamonds with multiplier 1.5 gives ceil(4.5) = 5, and 4 destructions plus 2
    /// enemies give 6, for an overall score of 211.
    /// </summary>
    private void CalculateReceivedCoinsAndScores(Dictionary<IngameCollectables, int> collectablesGained, float distanceTravelled, 
												 out int coinsReceived, out int distanceScore, out int diamondScore, out int destructionScore, out int overallScore)
	{
        distanceScore = Mathf.CeilToInt(distanceTravelled * Singleton<GameState>.Instance.ConfigurationData.DistanceScoreMultiplier);
        diamondScore = Mathf.CeilToInt(Singleton<GameState>.Instance.ConfigurationData.DiamondScoreMultiplier * collectablesGained[IngameCollectables.Diamond]);
		destructionScore = collectablesGained[IngameCollectables.Destruction] + collectablesGained[IngameCollectables.Enemy];
		overallScore = distanceScore + diamondScore + destructionScore;
		coinsReceived = Mathf.CeilToInt(Singleton<GameState>.Instance.ConfigurationData.DiamondsToCoinsRatio * collectablesGained[IngameCollectables.Diamond]);
    }
}

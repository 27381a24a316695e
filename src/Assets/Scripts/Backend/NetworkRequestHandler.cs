/*
 * Wraps each client-to-server game action in a request object, sends it through the scene's
 * HttpRequestDispatcher, and turns the JSON reply into a bool or parsed data for a caller-supplied
 * callback. Most replies pass through CheckForSuccess, which treats a null body or any "error" key
 * as failure. On success, CheckForSuccessAndLoadNewGameState hands the whole reply to
 * GameController, so the client adopts the server's game state. Purchases and end-of-run results
 * record a name in the shared pendingTransactions set before dispatch and remove it when the reply
 * arrives; IsWaitingForServerReply reads that set. In-app purchases run in two stages: the
 * IapHandler completes the store purchase, then the order id and receipt go to the server for the
 * reward, so Initialize must run before any of them.
 */
using System;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Boomlagoon.Monsu.Analytics;
using Boomlagoon.Analytics;

public class NetworkRequestHandler
{
    /// <summary>
    /// Key under which the coin/gem spend object from GetCurrencyUsedObject is sent in the revive,
    /// customization, bonus mission, black market, sale and card market requests.
    /// </summary>
    private const string CurrencyUsed = "currencyUsed";

    /// <summary>
    /// Set true at the end of Initialize and false by ResetState. It says nothing about whether the
    /// IAP handler's own initialization succeeded; IsIapInitialized reports that.
    /// </summary>
    public bool IsReady  { get; private set; }

    /// <summary>
    /// False before Initialize and after ResetState, because there is no handler then, and also
    /// while the handler reports it has not finished initializing.
    /// </summary>
    public bool IsIapInitialized
    {
        get { return iapHandler != null && iapHandler.IsInitialized; }
    }

    /// <summary>
    /// When false, AddPendingTransaction records nothing, so IsWaitingForServerReply stays false
    /// for those actions. Initialize copies the online flag of the game state request handler at
    /// that moment, and this class does not refresh it later.
    /// </summary>
    public bool AllowPendingTransactions { get; set; }

    /// <summary>
    /// Store backend used by the DoIap* methods, by the price lookup in SendAnalyticsOnIap and by
    /// CheckMissingOrder. It is null until Initialize and again after ResetState, so those members
    /// need Initialize first.
    /// </summary>
    protected IapHandler iapHandler;

    /// <summary>
    /// Names of actions whose server reply is still outstanding. Because it is a set, starting the
    /// same action twice before either reply leaves one entry. The first reply then removes it
    /// while the second request is still in flight.
    /// </summary>
    protected HashSet<string> pendingTransactions = new HashSet<string>();
    
    public NetworkRequestHandler()
    {
    }

    /// <summary>
    /// Creates a DummyIapHandler only when no handler is set, so a handler assigned earlier through
    /// the protected field is kept. The optional callback receives the handler's result. IsReady is
    /// set as soon as iapHandler.Initialize returns and does not wait for that result.
    /// </summary>
    public void Initialize(Action<bool, string> callback = null)
    {
        if (iapHandler == null)
        {
            iapHandler = new DummyIapHandler();
        }

        AllowPendingTransactions = Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline;

        iapHandler.Initialize((success, reason) =>
        {
            if (callback != null)
            {
                callback(success, reason);
            }
        });

        IsReady = true;
    }

    /// <summary>
    /// Drops the IAP handler and every pending name. A later Initialize starts over with a fresh
    /// DummyIapHandler unless another handler is assigned first.
    /// </summary>
    public void ResetState()
    {
        iapHandler = null;
        ClearAllPendingTransactions();
        IsReady = false;
    }

    /// <summary>
    /// Sends the IDs of the cards picked for the run together with the consumables used. A null
    /// selectedCards sends an empty list. The reply goes to HandleLevelStartResponse, and network
    /// failures go to the optional networkErrorHandler.
    /// </summary>
    public void StartRunning(IEnumerable<CardDefinition> selectedCards, Dictionary<ConsumablesStorage.ConsumableType, int> usedConsumables, Action<string, AbstractServiceRequest> networkErrorHandler = null)
    {
        var selectedCardsIdsJson = new List<string>();
        if (selectedCards != null)
        {
            foreach (var card in selectedCards)
            {
                selectedCardsIdsJson.Add(card.ID);
            }
        }   

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(HandleLevelStartResponse, new LevelStartRequest(selectedCardsIdsJson, usedConsumables), networkErrorHandler);
    }

    /// <summary>
    /// GameController hears about the run start only after the reply has passed the error check and
    /// its game state has been loaded.
    /// </summary>
    protected void HandleLevelStartResponse(JSONObject response)
    {
        if (CheckForSuccessAndLoadNewGameState(response))
        {
            Singleton<GameController>.Instance.HandleRunningStartResponse(response);
        }
    }

    /// <summary>
    /// Reports a finished run. collectablesGained must contain the Gem, Diamond, Destruction and
    /// Enemy keys, because the Dictionary indexer throws on a missing key. friendList and usedCards
    /// must not be null, because both are enumerated.
    /// </summary>
    public void RunningDone(Dictionary<IngameCollectables, int> collectablesGained, bool tournamentEnabled, bool bonusMissionActive, float distance, int newWeeklyMissionProgress, HashSet<CardDefinition> usedCards, List<string> friendList, byte gameMode, string equipedCard, float scoreExtra, float coinExtra, Action<string, AbstractServiceRequest> networkErrorHandler = null)
    {
        AddPendingTransaction("RunningDone");

        // Friend IDs are copied unchanged, as plain strings, into the weekly tournament list.
        var weeklyTournamentFriendList = new JSONArray();
        foreach (var item in friendList)
        {
            weeklyTournamentFriendList.Add(item);
        }

        var usedCardsJson = new JSONArray();

        // Each used card is sent as "ID:level", with the level read from the local GameState. For
        // example, a card with ID A at level 3 becomes "A:3".
        foreach (CardDefinition card in usedCards)
        {
            usedCardsJson.Add(card.ID + ":" + Singleton<GameState>.Instance.GetCardLevel(card.ID));
        }
      

        // Destruction is sent as the sum of two counters; for example, 5 destroyed objects plus 3
        // enemies give 8. scoreExtra and coinExtra are widened to double explicitly before they
        // are wrapped.
        var requestProperties = new List<Pair<string, JSONValue>>
        {
            new Pair<string, JSONValue>("tournamentEnabled", tournamentEnabled),
            new Pair<string, JSONValue>("bonusMissionActive", bonusMissionActive),
            new Pair<string, JSONValue>("distance", distance),
            new Pair<string, JSONValue>("gems", collectablesGained[IngameCollectables.Gem]),
            new Pair<string, JSONValue>("diamonds", collectablesGained[IngameCollectables.Diamond]),
            new Pair<string, JSONValue>("destruction", collectablesGained[IngameCollectables.Destruction] + collectablesGained[IngameCollectables.Enemy]),
            new Pair<string, JSONValue>("usedCards", usedCardsJson),
                new Pair<string, JSONValue>("weeklyTournamentFriendList", weeklyTournamentFriendList),
                new Pair<string, JSONValue>("gameMode", gameMode),
                new Pair<string, JSONValue>("currentHero", equipedCard),
                new Pair<string, JSONValue>("scoreExtra", new JSONValue((double)scoreExtra)),
                new Pair<string, JSONValue>("coinExtra", new JSONValue((double)coinExtra))
        };

        // Appended after the initializer, but it ends up in the same property list that
        // LevelEndRequest receives.
        requestProperties.Add(new Pair<string, JSONValue>("missionProgress", newWeeklyMissionProgress));

        LevelEndRequest request = new LevelEndRequest(requestProperties);


        // The lambda captures usedCards so HandleLevelEndResponse can pass the same set to
        // GameController along with the results.
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(response => HandleLevelEndResponse(response, usedCards), request, networkErrorHandler);
    }

    /// <summary>
    /// Asks the server to apply the post-run ad reward. The callback gets true only if the reply
    /// had no error and its game state was loaded. No network error handler is passed here.
    /// </summary>
    public void ScoreScreenAdWatched(Action<bool> callback)
    {
        var request = new GenericRequest("levelEndDouble", null);

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
        {
            bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json);

            if (callback != null)
            {
                callback(requestSuccesful);
            }
        }, request);
    }

    /// <summary>
    /// The pending entry is removed before the error check, so an error reply also ends the wait.
    /// </summary>
    protected void HandleLevelEndResponse(JSONObject response, HashSet<CardDefinition> usedCards)
    {
        RemovePendingTransaction("RunningDone");

        if (CheckForSuccessAndLoadNewGameState(response))
        {
            Singleton<GameController>.Instance.RunningResultsReceived(response, usedCards);
        }
    }

    /// <summary>
    /// Only checks the reply for errors and does not load game state from it. Errors are logged
    /// rather than reported to GameController. The currency object is null when both coins and gems
    /// are zero or less.
    /// </summary>
    public void Revive(int coins, int gems, int reviveCount, Action<bool> callback, Action<string, AbstractServiceRequest> networkErrorHandler = null)
    {
        var request = new GenericRequest("revive", new List<Pair<string, JSONValue>>
        { 
            Pair.Of("reviveCount", new JSONValue(reviveCount)),
            Pair.Of(CurrencyUsed, GetCurrencyUsedObject(coins, gems))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            bool successful = false;

            // false here means errors are logged and not shown through
            // GameController.ServerErrorOccurred.
            if (CheckForSuccess(json, false))
            {
                successful = true;
            }

            if (callback != null)
            {
                callback(successful);
            }
        }, request, networkErrorHandler);
    }

    /// <summary>
    /// The request carries the client's own figure for the upgrade cost. On success, the returned
    /// state replaces the local one before the callback runs.
    /// </summary>
    public void UpgradeCard(int cost, string cardId, Action<bool> callback)
    {
        var request = new GenericRequest("card/upgrade", new List<Pair<string, JSONValue>>
        { 
            Pair.Of("cardId", new JSONValue(cardId)),
            Pair.Of("cardCost", new JSONValue(cost))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            bool successful = CheckForSuccessAndLoadNewGameState(json);

            if (callback != null)
            {
                callback(successful);
            }
        }, request);
    }

    /// <summary>
    /// Sends every part/skin pair as an object in a "customizations" array. A reply of either kind
    /// removes this pending entry, and errors are not reported to GameController. A network failure
    /// clears every pending entry, not just this one.
    /// </summary>
    public void SetActiveCustomizationItems(Dictionary<string, string> customizationItems, Action<bool> callback = null)
    {
        AddPendingTransaction("SetActiveCustomizationItems");

        var customization = new JSONArray();
        foreach (var item in customizationItems)
        {
            customization.Add(new JSONObject {
                { "part", item.Key }, { "skin", item.Value } });
        }

        var request = new GenericRequest("customization/set", "customizations", customization);

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            // false keeps server errors in the log instead of routing them to GameController.
            bool successful = ServerTransactionDone(json, "SetActiveCustomizationItems", false);

            if (callback != null)
            {
                callback(successful);
            }
        }, request, (errCode, errMessage) => {
            ClearAllPendingTransactions();
        });
    }

	/// <summary>
	/// Buys one customization item and sends the complete set of active part/skin pairs with it.
	/// The callback is invoked without a null check, so it must be supplied.
	/// </summary>
	public void UnlockCustomizationItem(int coins, int gems, string item, Dictionary<string, string> customizationItems, Action<bool> callback)
	{
		var customization = new JSONArray();
		foreach (var _item in customizationItems)
		{
			customization.Add(new JSONObject {
				{ "part", _item.Key }, { "skin", _item.Value } });
		}
		
		var request = new GenericRequest("customization/purchase", new List<Pair<string, JSONValue>>
		{ 
			Pair.Of("item", new JSONValue(item)),
			Pair.Of(CurrencyUsed, GetCurrencyUsedObject(coins, gems)),
			Pair.Of("customizations", new JSONValue(customization))
		});
		
		SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
			bool successful = ServerTransactionDone(json, "UnlockCustomizationItem");

			callback(successful);
		}, request);
	}
	
    /// <summary>
    /// Spends the given coins or gems to reset the bonus mission. Success means the reply had no
    /// error and its game state was loaded.
    /// </summary>
    public void ReactivateBonusMission(int coins, int gems, Action<bool> callback)
    {
        var request = new GenericRequest("mission/bonusReset", CurrencyUsed, GetCurrencyUsedObject(coins, gems));

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            bool successfull = CheckForSuccessAndLoadNewGameState(json);

            if (callback != null)
            {
                callback(successfull);
            }
            
        }, request);
    }
    
    /// <summary>
    /// Buys a coin pack with in-game currency; the pack is named by the PurchaseType's enum name.
    /// The callback gets the success flag and echoes the requested type back, and it must not be
    /// null.
    /// </summary>
    public void BuyCoinsPack(PurchaseType type, Action<bool, PurchaseType> purchaseDoneCallBack)
    {
        AddPendingTransaction("BuyCoinsPack");

        var request = new GenericRequest("purchaseCoins", "coinPack", type.ToString());

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
        {
            purchaseDoneCallBack(ServerTransactionDone(json, "BuyCoinsPack"), type);
        }, request);
    }

    /// <summary>
    /// Same flow as BuyCoinsPack, but for consumables, under its own pending name and endpoint.
    /// </summary>
    public void BuyConsumable(PurchaseType type, Action<bool, PurchaseType> purchaseDoneCallBack)
    {
        AddPendingTransaction("BuyConsumable");

        var request = new GenericRequest("purchaseconsumables", "purchaseId", type.ToString());

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            purchaseDoneCallBack(ServerTransactionDone(json, "BuyConsumable"), type);
        }, request);
    }

    /// <summary>
    /// Buys a card pack with in-game currency. The cards are parsed and handed to GameController
    /// before the error check, so this also happens for an error reply. The list is null when the
    /// reply has no "newCards" key.
    /// </summary>
    public void BuyCardsPack(PurchaseType type, Action<bool,PurchaseType, List<string>> purchaseDoneCallBack)
    {
        AddPendingTransaction("BuyCardsPack");

        var request = new GenericRequest("card/getPack", "cardPack", type.ToString());

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            var receivedNewCards = ParseReceivedCards(json);
            Singleton<GameController>.Instance.CardsReceived(receivedNewCards);

            var succesful = ServerTransactionDone(json, "BuyCardsPack");
            purchaseDoneCallBack(succesful, type, receivedNewCards);
        }, request);
    }

    /// <summary>
    /// Returns null rather than an empty list when "newCards" is absent, so everything that
    /// receives this value must handle null. Otherwise each array element's string value is added
    /// in order.
    /// </summary>
    protected List<string> ParseReceivedCards(JSONObject json)
    {
        if (!json.ContainsKey("newCards"))
        {
            return null; //no new cards received
        }

        List<string> newCards = new List<string>();

        JSONArray jsonArray = json.GetArray("newCards");

        foreach (var jsonValue in jsonArray)
        {
            newCards.Add(jsonValue.Str);
        }

        return newCards;
    }

    #region IAP

    /// <summary>
    /// Reports that a bundle offer was displayed. Errors go to GameController, and nothing is
    /// returned to the caller.
    /// </summary>
    public void BundleOfferShown(string offerID)
    {
        var request = new GenericRequest("bundleshown",
                    new List<Pair<string, JSONValue>>{ Pair.Of("bundleId", new JSONValue(offerID)) }
                );

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            CheckForSuccess(json, true);
        }, request);
    }

    /// <summary>
    /// The callback receives the raw reply even when it contains an error, after that error has
    /// been reported to GameController. The callback must not be null.
    /// </summary>
    public void GetUserMetaProfileData(Action<JSONObject> callback)
    {
        var request = new GenericRequest("userMetaProfile/get");
        
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            CheckForSuccess(json, true);

            callback(json);

        }, request);        
    }

    /// <summary>
    /// Sends the batch of progress changes with no success handler, so the reply is ignored.
    /// </summary>
    public void UpdateAchievements(JSONArray achievementsChanges)
    {
        var achievementsServerRequest = new GenericRequest("achievement/updateProgress", "progressUpdateList", achievementsChanges);
        
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(null, achievementsServerRequest);
    }

    /// <summary>
    /// Claims one achievement by sending its ID, converted to a string, in a one-element array. The
    /// callback must not be null.
    /// </summary>
    public void ClaimAchievements(Achievement ach, Action<bool> callback)
    {
        AddPendingTransaction("ClaimAchievements");

        var claimAchievementsRequest = new GenericRequest("achievement/claim", "achievementsToClaim", new JSONArray() { ach.AchievementId.ToString() });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
        {
            bool serverTransactionDone = ServerTransactionDone(json, "ClaimAchievements");

            callback(serverTransactionDone);
        }, claimAchievementsRequest);
    }

    /// <summary>
    /// First stage of a card pack IAP. The pending name is recorded before the store flow starts,
    /// so IsWaitingForServerReply covers both the store step and the server step.
    /// </summary>
    public void DoIapCards(PurchaseType type, Action<bool, PurchaseType, List<string>> purchaseDoneCallBack)
    {
        AddPendingTransaction("DoIapCards");

        iapHandler.DoIapPurchase(type, (purchaseType, success, orderId, receipt) =>
            {
                DoIapCardsIapDone(purchaseType, success, orderId, receipt, purchaseDoneCallBack);
            });
    }

    /// <summary>
    /// A failed store purchase ends here with a null card list. A successful one sends the name,
    /// receipt, order id and platform to the server. The reply's cards reach GameController before
    /// the error check, and then the callback, the purchase notice and the analytics follow in that
    /// order.
    /// </summary>
    protected void DoIapCardsIapDone(PurchaseType type, bool succesfull, string orderId, string receipt,
        Action<bool, PurchaseType, List<string>> purchaseDoneCallBack)
    {
        if (!succesfull)
        {
            RemovePendingTransaction("DoIapCards");

            purchaseDoneCallBack(false, type, null);
        }
        else
        {
            var request = new GenericRequest("iap/cardPack", new List<Pair<string, JSONValue>>{
    					Pair.Of("name", new JSONValue(type.ToString())),
    					Pair.Of("receipt", new JSONValue(receipt)),
                        Pair.Of("transaction", new JSONValue(orderId)),
                        Pair.Of("clientPlatform", new JSONValue(GameController.Platform))});

            SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
                var receivedNewCards = ParseReceivedCards(json);
                Singleton<GameController>.Instance.CardsReceived(receivedNewCards);

                var succesful = ServerTransactionDone(json, "DoIapCards");
                purchaseDoneCallBack(succesful, type, receivedNewCards);
                
                Singleton<GameController>.Instance.UserMadePurchase(succesful);
                SendAnalyticsOnIap(type, "card_packs", json);
            }, request);
        }
    }

    /// <summary>
    /// Same two-stage flow as DoIapCards, for gem packs.
    /// </summary>
    public void DoIapGems(PurchaseType type, Action<bool, PurchaseType> purchaseDoneCallBack)
    {
        AddPendingTransaction("DoIapGems");

        iapHandler.DoIapPurchase(type, (purchaseType, success, orderId, receipt) =>
            {
                DoIapGemsIapDone(purchaseType, success, orderId, receipt, purchaseDoneCallBack);
            });
    }

    /// <summary>
    /// On store success, the receipt and order id go to the "iap/gems" endpoint. After the reply,
    /// the callback runs before the analytics and the purchase notice. A store failure removes the
    /// pending name and reports false without contacting the server.
    /// </summary>
    protected void DoIapGemsIapDone(PurchaseType type, bool successful, string orderId, string receipt,
        Action<bool, PurchaseType> purchaseDoneCallBack)
    {
        if (successful)
        {
            var request = new GenericRequest("iap/gems", new List<Pair<string, JSONValue>>{
    			Pair.Of("name", new JSONValue(type.ToString())),
    			Pair.Of("receipt", new JSONValue(receipt)),
                Pair.Of("transaction", new JSONValue(orderId)),
                Pair.Of("clientPlatform", new JSONValue(GameController.Platform))});

            SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
                var succesful = ServerTransactionDone(json, "DoIapGems");
                purchaseDoneCallBack(succesful, type);
                
                SendAnalyticsOnIap(type, "GEMS", json);
                Singleton<GameController>.Instance.UserMadePurchase(succesful);
            }, request);
        }
        else
        {
            RemovePendingTransaction("DoIapGems");

            purchaseDoneCallBack(false, type);
        }
    }
    
    /// <summary>
    /// Same two-stage flow as DoIapCards, for goods.
    /// </summary>
    public void DoIapGoods(PurchaseType type, Action<bool, PurchaseType> purchaseDoneCallBack)
    {
        AddPendingTransaction("DoIapGoods");

        iapHandler.DoIapPurchase(type, (purchaseType, success, orderId, receipt) =>
            {
                DoIapGoodsIapDone(purchaseType, success, orderId, receipt, purchaseDoneCallBack);
            });
    }

    /// <summary>
    /// Mirrors DoIapGemsIapDone, with the "iap/goods" endpoint and the "Goods" analytics category.
    /// </summary>
    private void DoIapGoodsIapDone(PurchaseType purchaseType, bool success, string orderId, string receipt,
        Action<bool, PurchaseType> purchaseDoneCallBack)
    {
        if (success)
        {
            var request = new GenericRequest("iap/goods", new List<Pair<string, JSONValue>>{
                    Pair.Of("name", new JSONValue(purchaseType.ToString())),
                    Pair.Of("receipt", new JSONValue(receipt)),
                    Pair.Of("transaction", new JSONValue(orderId)),
                    Pair.Of("clientPlatform", new JSONValue(GameController.Platform))});

            SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                var wasSuccesful = ServerTransactionDone(json, "DoIapGoods");
                purchaseDoneCallBack(wasSuccesful, purchaseType);

                SendAnalyticsOnIap(purchaseType, "Goods", json);
                Singleton<GameController>.Instance.UserMadePurchase(wasSuccesful);
            }, request);
        }
        else
        {
            RemovePendingTransaction("DoIapGoods");

            purchaseDoneCallBack(false, purchaseType);
        }
    }
    
    /// <summary>
    /// Same two-stage flow as DoIapCards, for hearts.
    /// </summary>
    public void DoIapHearts(PurchaseType type, Action<bool, PurchaseType> purchaseDoneCallBack)
    {
        AddPendingTransaction("DoIapHearts");

        iapHandler.DoIapPurchase(type, (purchaseType, success, orderId, receipt) =>
            {
                DoIapHeartsIapDone(purchaseType, success, orderId, receipt, purchaseDoneCallBack);
            });
    }

    /// <summary>
    /// Mirrors DoIapGemsIapDone, with the "iap/hearts" endpoint and the "hearts" analytics
    /// category.
    /// </summary>
    protected void DoIapHeartsIapDone(PurchaseType type, bool successful, string orderId, string receipt,
        Action<bool, PurchaseType> purchaseDoneCallBack)
    {
        if (successful)
        {
            var request = new GenericRequest("iap/hearts", new List<Pair<string, JSONValue>>{
                    Pair.Of("name", new JSONValue(type.ToString())),
                    Pair.Of("receipt", new JSONValue(receipt)),
                    Pair.Of("transaction", new JSONValue(orderId)),
                    Pair.Of("clientPlatform", new JSONValue(GameController.Platform))});

            SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                var wasSuccesful = ServerTransactionDone(json, "DoIapHearts");
                purchaseDoneCallBack(wasSuccesful, type);

                SendAnalyticsOnIap(type, "hearts", json);
                Singleton<GameController>.Instance.UserMadePurchase(wasSuccesful);
            }, request);
        }
        else
        {
            RemovePendingTransaction("DoIapHearts");

            purchaseDoneCallBack(false, type);
        }
    }

    /// <summary>
    /// Polls the server about an IAP transaction. A reply is final when it contains "gameState" or
    /// reports a count above 3. Otherwise the count is incremented and another query is scheduled
    /// after 2^count seconds. For example, a reply with count 1 schedules the next query with count
    /// 2 after 4 seconds, and a reply with count 4 ends polling even without a game state.
    /// </summary>
    protected void RequestIapQuery(int queryCount, PurchaseType type, string receipt, string transactionId, Action<bool, PurchaseType> purchaseDoneCallBack)
    {
        var request = new GenericRequest("iap/query", new List<Pair<string, JSONValue>>{
                Pair.Of("name", new JSONValue(type.ToString())),
                Pair.Of("receipt", new JSONValue(receipt)),
                Pair.Of("transaction", new JSONValue(transactionId)),
                Pair.Of("count", new JSONValue(queryCount))});

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
        {
            var successful = CheckForSuccess(json, true);

            if (successful)
            {
                // The count is read from the reply, not from queryCount, so the server's number
                // drives both the delay and the stop condition.
                int response_count = (int)json.GetNumber("count");
                if (json.ContainsKey("gameState") || response_count > 3)
                {
                    string transaction_name;
                    string analytics_name;

                    // The PurchaseType chooses the pending name and the analytics category: the
                    // four gem packs share one, the small energy pack has another, and every other
                    // type falls into the last branch.
                    if (type == PurchaseType.gemSmall || type == PurchaseType.gemMedium || type == PurchaseType.gemBig || type == PurchaseType.gemHuge)
                    {
                        transaction_name = "DoIapGems";
                        analytics_name = "GEMS";
                    }
                    else if (type == PurchaseType.energySmall)
                    {
                        transaction_name = "DoIapHearts";
                        analytics_name = "HEARTS";
                    }
                    else
                    {
                        transaction_name = "DoIapMCard";
                        analytics_name = "MCARDS";
                    }

                    // The reply's game state is loaded before the success callback, so the
                    // callback sees the updated state.
                    RemovePendingTransaction(transaction_name);
                    Singleton<GameController>.Instance.LoadDataFromJson(json);
                    purchaseDoneCallBack(true, type);
                    SendAnalyticsOnIap(type, analytics_name, json);
                    Singleton<GameController>.Instance.UserMadePurchase(true);
                }
                else
                {
                    // The coroutine runs on the dispatcher's MonoBehaviour, because this class is
                    // not one.
                    response_count++;
                    SceneSingleton<HttpRequestDispatcher>.Instance.StartCoroutine(
                        scheduleIapQuery((float)Math.Pow(2,(double)response_count), response_count, type, receipt, transactionId, purchaseDoneCallBack)
                        );
                }
            }
            else
            {
                // An error reply ends polling with a failure callback; CheckForSuccess has already
                // reported the error to GameController.
                purchaseDoneCallBack(false, type);
            }

        }, request);
    }

    /// <summary>
    /// Waits with WaitForSeconds, which counts scaled game time, and then sends the next query with
    /// the already incremented count.
    /// </summary>
    private IEnumerator scheduleIapQuery(float delay, int count, PurchaseType type, string receipt, string transactionId, Action<bool, PurchaseType> purchaseDoneCallBack)
    {
        yield return new WaitForSeconds(delay);
        RequestIapQuery(count, type, receipt, transactionId, purchaseDoneCallBack);
    }

    public void DoIapOfferBundle(PurchaseType offerType, Action<bool, PurchaseType, List<string>> offerBundlePurchasedCallback)
    {
        // Written to the set directly instead of through AddPendingTransaction, so this entry is
        // recorded even when AllowPendingTransactions is false.
        pendingTransactions.Add("DoIapOfferBundle");

        iapHandler.DoIapPurchase(offerType, (purchaseType, success, orderId, receipt) =>
            {
                DoIapOfferBundleDone(purchaseType, success, orderId, receipt, offerBundlePurchasedCallback);
            });
    }

    /// <summary>
    /// A failed store purchase reports an empty card list, whereas DoIapCardsIapDone reports null.
    /// On success, the analytics are sent before the pending entry is removed and the reply is
    /// checked.
    /// </summary>
    private void DoIapOfferBundleDone(PurchaseType offerBundleType, bool successfull, string orderId, string receipt,
       Action<bool, PurchaseType, List<string>> offerBundlePurchasedCallback)
    {
        if (!successfull)
        {
            pendingTransactions.Remove("DoIapOfferBundle");

            offerBundlePurchasedCallback(false, offerBundleType, new List<string>());
        }
        else
        {
            var request = new GenericRequest("iap/offerBundle", new List<Pair<string, JSONValue>>{
        			Pair.Of("name", new JSONValue(offerBundleType.ToString())),
        			Pair.Of("receipt", new JSONValue(receipt)),
                    Pair.Of("transaction", new JSONValue(orderId)),
                    Pair.Of("clientPlatform", new JSONValue(GameController.Platform))});

            SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                var cardsFromBundle = ParseCardsFromBundleOfferResponse(json);

                SendAnalyticsOnIap(offerBundleType, "offerBundle", json);

                var successful = ServerTransactionDone(json, "DoIapOfferBundle");
                offerBundlePurchasedCallback(successful, offerBundleType, cardsFromBundle);
                Singleton<GameController>.Instance.UserMadePurchase(successful);
            }
            , request);
        }
    }

    /// <summary>
    /// Builds a Reward from every "rewards" entry and keeps only the identifiers of card-type
    /// rewards, in order. A missing key logs an error and yields an empty list, never null.
    /// </summary>
    private List<string> ParseCardsFromBundleOfferResponse(JSONObject response)
    {
        List<string> cardsFromBundle = new List<string>();

        if (response.ContainsKey("rewards"))
        {
            var rewardsJsonArray = response.GetArray("rewards");

            List<Reward> rewards = new List<Reward>();
            foreach (var jsonValue in rewardsJsonArray)
            {
                Reward reward = new Reward(jsonValue.Obj);
                rewards.Add(reward);
            }

            foreach (var reward in rewards)
            {
                if(reward.Type == ResourceType.cards)
                {
                    foreach (string item in reward.Identifiers)
                    {
                        cardsFromBundle.Add(item);
                    }
                }
            }
        }
        else
        {
            Logger.Error("Rewards not found from offer bundle response.");
        }

        return cardsFromBundle;
    }

    private void SendAnalyticsOnIap(PurchaseType iapType, string iapCategory, JSONObject responseJson)
    {
        // Analytics are sent only when the reply includes "sequence", which is passed along as the
        // purchase's ordinal number. Price and currency come from the IapHandler's data for
        // iapType and are parsed into Money.
        if (responseJson.ContainsKey("sequence"))
        {
            Pair<string, Currency> priceAndCurrency = iapHandler.GetPriceForIap(iapType);
            Money purchase = Money.ParseFromIAPString(priceAndCurrency.First, priceAndCurrency.Second);

            double sequentialPurchaseNumber = responseJson.GetNumber("sequence");
            SceneSingleton<MonsuAnalytics>.Instance.IAPurchaseMade(iapType, purchase, iapCategory, (int)sequentialPurchaseNumber);
        }
    }

    #endregion

    #region Social controller

    /// <summary>
    /// The bind request carries both tokens plus the installation id held by GameController. The
    /// reply is handled by FacebookBindComplete.
    /// </summary>
    public void TryToBindFacebook(string facebookToken, string sessionToken)
    {
        var request = new BindWithFacebookRequest(sessionToken, facebookToken, Singleton<GameController>.Instance.ParseInstallationId);

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(FacebookBindComplete, request);
    }

    /// <summary>
    /// Same pattern as TryToBindFacebook, for Game Center; the reply is handled by
    /// GameCenterBindComplete.
    /// </summary>
    public void BindWithGameCenter(string gameCenterId, string gameCenterName)
    {
        var request = new BindWithGameCenterRequest(gameCenterId, gameCenterName, Singleton<GameController>.Instance.ParseInstallationId);

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(GameCenterBindComplete, request);
    }

    /// <summary>
    /// Sends the Game Center nickname. Errors are only logged, and there is no callback.
    /// </summary>
    public void NameWithGameCenter(string gameCenterId, string gameCenterName)
    {
        var request = new GenericRequest("gamecenter/name",
            new List<Pair<string, JSONValue>>{
            Pair.Of("gameCenterId", new JSONValue(gameCenterId)),
            Pair.Of("nickname", new JSONValue(gameCenterName))});

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            CheckForSuccess(json, false);
        }, request);

    }

    /// <summary>
    /// A failed bind logs the user out of Facebook and raises a fatal error. On success, a status
    /// containing "CONFLICTS" hides the loading screens and asks the user, and any other status
    /// loads the reply as the new game state. A reply without "status" does nothing further.
    /// </summary>
    protected void FacebookBindComplete(JSONObject response)
    {
        bool status = CheckForSuccess(response, true);

        if (!status)
        {
            Singleton<GameController>.Instance.SocialController.GetProvider(
                SocialUserInformation.SocialNetworkIdentifier.Facebook).DoLogout();

            Singleton<GameController>.Instance.FatalErrorOccurred("facebook binding error.", true, "GenericErrorDesc");
        }
        else
        {
            if (response.ContainsKey("status"))
            {
                string responseStatus = response.GetString("status");

                if (responseStatus.Contains("CONFLICTS"))
                {
                        Singleton<GameController>.Instance.LoadingScreen.HideAllLoadingScreens(true);
                        // The reply is captured so the prompt's answer decides whether the game
                        // state it carries is adopted.
                        SceneSingletonRequireExisting<MainMenuController>.Instance.ShowFacebookBindPrompt(UtilityFunctions.GetLocalizedStringForIdentifier("FacebookExistingAccountDesc"), (accepted) =>
                            {
                                FacebookPromptResponseReceived(accepted, response);
                            });
                }
                else
                {
                    SceneSingleton<MonsuAnalytics>.Instance.LoggedIntoFacebook();
                    
                    // load game state:
                    Singleton<GameController>.Instance.LoadDataFromJson(response);
                    
                    // tell game controller that we are now (again) up to date:
                    Singleton<GameController>.Instance.ClientIsOutOfSync(false, false, false);
                }
            }
        }
    }

    /// <summary>
    /// Declining logs out of Facebook and keeps the current local state. Accepting adopts the
    /// reply's game state and clears the out-of-sync flags.
    /// </summary>
    private void FacebookPromptResponseReceived(bool isAccepted, JSONObject response)
    {
        if (!isAccepted)
        {
            Singleton<GameController>.Instance.SocialController.GetProvider(SocialUserInformation.SocialNetworkIdentifier.Facebook).DoLogout();
        }
        else
        {
            SceneSingleton<MonsuAnalytics>.Instance.LoggedIntoFacebook();

            // load game state:
            Singleton<GameController>.Instance.LoadDataFromJson(response);
            
            // tell game controller that we are now (again) up to date:
            Singleton<GameController>.Instance.ClientIsOutOfSync(false, false, false);
        }
    }

    /// <summary>
    /// A failed bind is only logged as an analytics warning. On success, the loading screens are
    /// hidden first. A status containing "TOSYNC" or "REMAPPED" prompts the user; any other status
    /// finishes the bind without loading state from the reply.
    /// </summary>
    private void GameCenterBindComplete(JSONObject response)
    {
        bool status = CheckForSuccess(response, false);
        if (!status)
        {
            SceneSingleton<MonsuAnalytics>.Instance.LogWarning("GameCenter failed to bind", Boomlagoon.Analytics.Event.Interface.ErrorSeverity.Warning);
        }
        else
        {
            Singleton<GameController>.Instance.LoadingScreen.HideAllLoadingScreens(false);

            if (response.ContainsKey("status"))
            {
                string responseStatus = response.GetString("status");

                if (responseStatus.Contains("TOSYNC") || responseStatus.Contains("REMAPPED"))
                {
                    SceneSingletonRequireExisting<MainMenuController>.Instance.ShowGameCenterBindPrompt(
                        UtilityFunctions.GetLocalizedStringForIdentifier("GameCenterExistingAccountTitle"),
                        UtilityFunctions.GetLocalizedStringForIdentifier("GameCenterExistingAccountDesc"),
                        (accepted) => {

                            GameCenterResponsePromptReceived(accepted, response);

                    });
                }
                else
                {
                    SceneSingleton<MonsuAnalytics>.Instance.LoggedIntoGameCenter();
                    Singleton<GameController>.Instance.AfterBindGameCenter();
                }
            }
        }
    }

    /// <summary>
    /// Declining does nothing. Accepting finishes the bind first, then loads the reply's game state
    /// and clears the out-of-sync flags.
    /// </summary>
    private void GameCenterResponsePromptReceived(bool isAccepted, JSONObject response)
    {
        if (isAccepted)
        {
            SceneSingleton<MonsuAnalytics>.Instance.LoggedIntoGameCenter();
            Singleton<GameController>.Instance.AfterBindGameCenter();

            // load game state:
            Singleton<GameController>.Instance.LoadDataFromJson(response);
            
            // tell game controller that we are now (again) up to date:
            Singleton<GameController>.Instance.ClientIsOutOfSync(false, false, false);
        }
    }

    #endregion

    /// <summary>
    /// The callback receives the raw reply with no error check and no state loading.
    /// </summary>
    public void FetchWeeklyTournamentInfo(JSONArray friendsList, Action<JSONObject> callback)
    {
        var request = new GenericRequest("tournament", "tournamentFriendList", friendsList);
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(callback, request);
    }

    /// <summary>
    /// Splits the friends into one ID array per network; entries from any other network are
    /// dropped. The reply goes to GotTranslatedUserIds, which passes the optional callback through
    /// to callbackAfterServerResponse.
    /// </summary>
    public void TranslateSocialNetworkIdToMonsuId(List<SocialUserInformation> friendIds, Action<Dictionary<string, SocialUserInformation>, Action> callbackAfterServerResponse, Action callback = null)
    {
        var facebookIds = new JSONArray();
        var gameCenterIds = new JSONArray();

        foreach (var item in friendIds)
        {
            if (item.NetworkId == SocialUserInformation.SocialNetworkIdentifier.Facebook)
            {
                facebookIds.Add(item.UserID);
            }

            if (item.NetworkId == SocialUserInformation.SocialNetworkIdentifier.Gamecenter)
            {
                gameCenterIds.Add(item.UserID);
            }
        }

        var request = new GenericRequest("translate", new List<Pair<string, JSONValue>>
        {
            { Pair.Of("facebookIds", new JSONValue(facebookIds)) },
            { Pair.Of("gameCenterIds", new JSONValue(gameCenterIds)) }
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            GotTranslatedUserIds(json, callbackAfterServerResponse, callback);
        }, request);
    }

    /// <summary>
    /// Builds a map from server user ID to social identity. Only an error object that carries a
    /// code counts as failure. A failure still invokes callbackAfterServerResponse, with an empty
    /// map.
    /// </summary>
    public void GotTranslatedUserIds(JSONObject json, Action<Dictionary<string, SocialUserInformation>, Action> callbackAfterServerResponse, Action callback = null)
    {
        string status, message;
        var responseIds = new Dictionary<string, SocialUserInformation>();

        ParseErrorFromResponse(json, out status, out message);

        if(status != null)
        {
            callbackAfterServerResponse(responseIds, callback);
        }
        else
        {

            if (json.ContainsKey("users"))
            {
                var users = json.GetArray("users");

                foreach (var item in users)
                {
                    var user = item.Obj;

                    bool isFacebookUser = false;
                    bool isGameCenterUser = false;
                    string networkId = string.Empty;
                    string monsuId = string.Empty;

                    // A user entry with both IDs is treated as a Facebook user. An entry with
                    // neither is logged and skipped.
                    if (user.ContainsKey("facebookId"))
                    {
                        networkId = user.GetString("facebookId");
                        isFacebookUser = true;
                    }
                    else if (user.ContainsKey("gameCenterId"))
                    {
                        networkId = user.GetString("gameCenterId");
                        isGameCenterUser = true;
                    }
                    else
                    {
                        Logger.Error("Error parsing social network id from server response");
                        continue;
                    }

                    if (user.ContainsKey("userId"))
                    {
                        monsuId = user.GetString("userId");
                    }

                    if (isFacebookUser)
                    {
                        var friendInformation = new SocialUserInformation(SocialUserInformation.SocialNetworkIdentifier.Facebook, networkId);

                        // Dictionary.Add throws on a duplicate key, so the reply must not list the
                        // same userId twice.
                        responseIds.Add(monsuId, friendInformation);
                    }

                    if (isGameCenterUser)
                    {
                        var friendInformation = new SocialUserInformation(SocialUserInformation.SocialNetworkIdentifier.Gamecenter, networkId);

                        responseIds.Add(monsuId, friendInformation);
                    }
                }
            }

            callbackAfterServerResponse(responseIds, callback);
        }
    }

    /// <summary>
    /// Resolves the server ID to query: the player's own user ID when the requested identity equals
    /// the player's own, otherwise a lookup through SocialController.
    /// </summary>
    public void FetchBasicUserInfo(SocialUserInformation userInformation, Action<int, IEnumerable<string>, Dictionary<string, string>> callback)
    {
        string friendId = string.Empty;

        SocialUserInformation meAsFriendInformation = Singleton<GameController>.Instance.SocialController.GetMe().UserInformation;

        if (Equals(userInformation, meAsFriendInformation))
        {
            friendId = Singleton<GameController>.Instance.UserID;
        }
        else
        {
            friendId = Singleton<GameController>.Instance.SocialController.GetMonsuIDByUserInformation(userInformation);
        }
        
        var request = new GenericRequest("friendInfo", "friendId", friendId);
        
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            GotBasicUserInfoResponse(json, callback);
        }, request);        
    }

    /// <summary>
    /// topScore stays -1 when the reply lacks "highScore" or is an error. The callback runs in
    /// every case and gets empty collections on error.
    /// </summary>
    protected void GotBasicUserInfoResponse(JSONObject json, Action<int, IEnumerable<string>, Dictionary<string, string>> callback)
    {
        string status, message;
        int topScore = -1;
        var usedCards = new List<string>();
        var customizationItems = new Dictionary<string, string>();

        ParseErrorFromResponse(json, out status, out message);

        if (status != null)
        {
            callback(topScore, usedCards, customizationItems);
        }
        else
        {
            if (json.ContainsKey("highScore"))
            {
                topScore = (int)json.GetNumber("highScore");
            }

            if (json.ContainsKey("usedCards"))
            {
                var usedCardsJson = json.GetArray("usedCards");

                foreach (var usedCard in usedCardsJson)
                {
                    usedCards.Add(usedCard.Str);
                }
            }

            if (json.ContainsKey("customization"))
            {
                JSONArray customizations = json.GetArray("customization");

                foreach (var item in customizations)
                {
                    var customization = item.Obj;

					string part = customization.GetString("part");
					string skin = customization.GetString("skin");

					// Uses the indexer rather than Add, so a later entry for the same part
					// overwrites an earlier one instead of throwing.
					customizationItems[part] = skin;
                }
            }

            callback(topScore, usedCards, customizationItems);
        }
    }

    /// <summary>
    /// Copies each top-level key of the local state into the request properties. The callback gets
    /// true whenever any reply arrives, without the body being inspected; it gets false only from
    /// the network error handler.
    /// </summary>
    public void SyncLocalGameState(LocalGameState localGameState, Action<bool> callback)
    {
        JSONObject gameStateJson = localGameState.ToJson();

        var pairs = new List<Pair<string, JSONValue>>();

        foreach (var item in gameStateJson)
        {
            pairs.Add(Pair.Of(item.Key, item.Value));
        }

        var request = new GenericRequest("gamestate", pairs);

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(obj =>
            {
                callback(true);
            }, request,
            (errorCode, errMessage) =>
            {
                callback(false);
            });
    }

    /// <summary>
    /// Passes the raw reply to GameState.UpdateSlotUnlocks without an error check. Network failures
    /// are ignored, and the callback does not run in that case.
    /// </summary>
    public void UpdateSlotUnlockStatus( Action callback = null )
    {
        var request = new GenericRequest("card/slot/keys");
        
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
        {
            Singleton<GameState>.Instance.UpdateSlotUnlocks(json);
            if (callback != null)
            {
                callback();
            }
        },
        request,
        (errorCode, errMessage) => {
        //The request failed
        });
    }
    
    /// <summary>
    /// Sends a brag message to the friend's server ID. Errors are only logged. The callback
    /// receives that ID so the caller can match replies to recipients.
    /// </summary>
    public void SendBrag(SocialUserInformation user, int score, Action<string, bool> callback)
    {
        string userId = Singleton<GameController>.Instance.SocialController.GetMonsuIDByUserInformation(user);

		MessageRequest request = new MessageRequest("messages/brag", new List<Pair<string, JSONValue>> {
				Pair.Of<string, JSONValue>("recipientId", new JSONValue(userId)),
				Pair.Of<string, JSONValue>("score", new JSONValue(score))
			});
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json, false);

                if (callback != null)
                {
                    callback(userId, requestSuccesful);
                 }
            }, request);      
    }

    /// <summary>
    /// ConfigurationData parses the event progress, and its return value becomes the callback
    /// result; there is no error check here.
    /// </summary>
    public void UpdateActivityProgress(string userId, Action <bool> callback)
    {
        var request = new GenericRequest("opevent/get", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("userId", new JSONValue(userId))
        });
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                bool requestSuccesful = Singleton<GameState>.Instance.ConfigurationData.LoadEventProgress(json);

                if (callback != null)
                {
                    callback(requestSuccesful);
                }
            }, request);
    }

    /// <summary>
    /// Same pattern as UpdateActivityProgress, for check-in progress.
    /// </summary>
    public void UpdateSigninProgress(string userId, Action <bool> callback)
    {
        GenericRequest request = new GenericRequest("opevent/getcheckin", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("userId", new JSONValue(userId))
        });
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                bool requestSuccesful = Singleton<GameState>.Instance.ConfigurationData.LoadSigninProgress(json);

                if (callback != null)
                {
                    callback(requestSuccesful);
                }
            }, request);
    }

    /// <summary>
    /// Same pattern as UpdateActivityProgress, for month card progress.
    /// </summary>
    public void UpdateMonthCardProgress(string userId, Action <bool> callback)
    {
        GenericRequest request = new GenericRequest("opevent/getmonthcard", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("userId", new JSONValue(userId))
        });
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                bool requestSuccesful = Singleton<GameState>.Instance.ConfigurationData.LoadMonthCardProgress(json);
                
                if (callback != null)
                {
                    callback(requestSuccesful);
                }
            }, request);
    }

    /// <summary>
    /// Claims the check-in reward, optionally doubled. Errors go to GameController. The card list
    /// is null when the reply has no "newCards".
    /// </summary>
    public void ClaimSign(string userId, bool doubleReward, Action<bool, List<string>> callback)
    {
        GenericRequest request = new GenericRequest("opevent/claimcheckin", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("userId", new JSONValue(userId)),
                Pair.Of<string, JSONValue>("doubleReward", new JSONValue(doubleReward))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json);

                List<string> receivedCards = ParseReceivedCards(json);

                if (callback != null)
                {
                    callback(requestSuccesful, receivedCards);
                }
            }, request);
    }

    /// <summary>
    /// Claims the month card reward; success means the reply had no error and its state was loaded.
    /// </summary>
    public void ClaimMonthCard(string userId, Action<bool> callback)
    {
        GenericRequest request = new GenericRequest("opevent/claimmonthcard", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("userId", new JSONValue(userId))
        });
        
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json);

                if (callback != null)
                {
                    callback(requestSuccesful);
                }
            }, request);
    }

    /// <summary>
    /// Like ClaimSign, but errors are only logged, and the event is chosen by eventId.
    /// </summary>
    public void ClaimActivity(string userId, int eventId, Action<bool, List<string>> callback)
    {
        GenericRequest request = new GenericRequest("opevent/claim", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("userId", new JSONValue(userId)),
                Pair.Of<string, JSONValue>("eventId", new JSONValue(eventId))
        });
        
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json, false);

                List<string> receivedCards = ParseReceivedCards(json);

                if (callback != null)
                {
                    callback(requestSuccesful, receivedCards);
                }
            }, request);
    }

    /// <summary>
    /// Buys slot unlocks for a card with gems. The callback must not be null.
    /// </summary>
    public void GetSlotUnlocksWithGems(string cardId, Action<bool> callback)
    {
        var request = new GenericRequest("card/slot/buyUnlock", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("cardId", new JSONValue(cardId))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            callback(CheckForSuccessAndLoadNewGameState(json));
        }, request);
    }

    /// <summary>
    /// Before dispatch, computes from local state whether the sacrifice reaches the next level:
    /// stored points plus value-per-level times the copies used. For example, 10 stored points plus
    /// 2 copies worth 5 each give 20, which meets a cost of 20.
    /// </summary>
    public void UpgradeLegendaryOrUltimateCard(string cardId, Dictionary<string, int> cardsUsed, Action<bool, bool, string> callback)
    {
        var cardDef = CardDefinitions.GetDefinitionForCardId(cardId);
        
        var level = Singleton<GameState>.Instance.GetCardLevel(cardDef.ID);
        var upgradePointsNeeded = Singleton<GameState>.Instance.ConfigurationData.GetUpgradeCostForCard(level, cardDef.Type);
        var upgradePointsAccumulated = Singleton<GameState>.Instance.OwnedCards.GetCardUpgradePoints(cardId);
        
        foreach (var card in cardsUsed)
        {
            upgradePointsAccumulated += Singleton<GameState>.Instance.GetCardValuePerLevelForMergableCardUpgrade(card.Key) * card.Value;
        }

        var cardsUsedAsJson = new JSONArray();
        // Each card ID is repeated once per copy, so {A:2, B:1} becomes ["A","A","B"].
        foreach (KeyValuePair<string, int> card in cardsUsed)
        {
            for (int i = 0; i < card.Value; i++)
            {
                cardsUsedAsJson.Add(card.Key);
            }
        }

        var request = new GenericRequest("card/sacrifice", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("cardId", new JSONValue(cardId)), 
            Pair.Of<string, JSONValue>("sacrificedCardIds", new JSONValue(cardsUsedAsJson))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            // The second flag comes from the snapshot taken before the request, not from the
            // reply.
            callback(CheckForSuccessAndLoadNewGameState(json), (upgradePointsAccumulated >= upgradePointsNeeded), cardDef.ID);
        }, request);
    }

    /// <summary>
    /// Sends a key request message for the card's slot to the friend's server ID. Errors are only
    /// logged.
    /// </summary>
    public void RequestSlotUnlockFromFriend(SocialUserInformation user, string cardId)
    {
        string userId = Singleton<GameController>.Instance.SocialController.GetMonsuIDByUserInformation(user);
        
        var request = new MessageRequest("messages/requestKey", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("recipientId", new JSONValue(userId)),
            Pair.Of<string, JSONValue>("cardId", new JSONValue(cardId))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
        {
            CheckForSuccessAndLoadNewGameState(json, false);
        },request);

    }

    /// <summary>
    /// Evolves the card; the callback gets the success flag and the card ID.
    /// </summary>
    public void EvolveCard(EvolvableCardDefinition cardDef, Action<bool, string> callback)
    {
        var request = new GenericRequest("card/evolve", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("cardId", new JSONValue(cardDef.ID))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            callback(CheckForSuccessAndLoadNewGameState(json), cardDef.ID);
        }, request);
    }

    /// <summary>
    /// Unlocks the card's slot and echoes the card ID to the callback.
    /// </summary>
    public void OpenSlot(string cardId, Action<bool, string> callback)
    {
        var request = new GenericRequest("card/slot/unlock", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("cardId", new JSONValue(cardId))
        });
        
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            callback(CheckForSuccessAndLoadNewGameState(json), cardId);
        }, request);
    }

    /// <summary>
    /// Like UpgradeCard, but sends the cost for upgrading straight to the maximum level.
    /// </summary>
    public void UpgradeCardToMaxLevel(int cardCost, string cardId, Action<bool> callback)
    {
        var request = new GenericRequest("card/upgrade/full", new List<Pair<string, JSONValue>> {
            Pair.Of<string, JSONValue>("cardId", new JSONValue(cardId)),
            Pair.Of<string, JSONValue>("cardCost", new JSONValue(cardCost))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            callback(CheckForSuccessAndLoadNewGameState(json));
        }, request);
    }

    /// <summary>
    /// Tutorial step with no callback; a successful reply's state is loaded.
    /// </summary>
    public void TutorialUpgrade(string cardId)
    {
        var request = new GenericRequest("tutorial/upgradeCard", "cardId", cardId);

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            CheckForSuccessAndLoadNewGameState(json);
        }, request);
    }

    public void TutorialGiveHearts(Action<bool> callback)
    {
        var request = new GenericRequest("tutorial/heartRefill");

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            callback(CheckForSuccessAndLoadNewGameState(json));
        }, request);
    }

    /// <summary>
    /// Cards are handed to GameController before the error check, as in BuyCardsPack. Errors are
    /// only logged, and the list may be null.
    /// </summary>
    public void TutorialBuyCards(Action<IEnumerable<string>, bool> callback)
    {
        var request = new GenericRequest("tutorial/luckyPack");

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            var receivedNewCards = ParseReceivedCards(json);
            Singleton<GameController>.Instance.CardsReceived(receivedNewCards);

            var succesful = CheckForSuccessAndLoadNewGameState(json, false);
            callback(receivedNewCards, succesful);
        }, request);
    }

    public void TutorialBuyUpgradeCards(Action<IEnumerable<string>, bool> callback)
    {
        var request = new GenericRequest("tutorial/upgradePack");

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            var receivedNewCards = ParseReceivedCards(json);
            Singleton<GameController>.Instance.CardsReceived(receivedNewCards);

            var succesful = CheckForSuccessAndLoadNewGameState(json, false);
            callback(receivedNewCards, succesful);
        }, request);
    }

    /// <summary>
    /// The consumable is identified by the ResourceType's enum name.
    /// </summary>
    public void TutorialBuyConsumable(ResourceType type, Action<bool> callback)
    {
        var request = new GenericRequest("tutorial/consumable", "consumableId", type.ToString());

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            callback(CheckForSuccessAndLoadNewGameState(json));
        }, request);
    }

    public void TutorialUnlockSlot(Action<bool> callback)
    {
        var request = new GenericRequest("tutorial/legendarySlot");

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            callback(CheckForSuccessAndLoadNewGameState(json));
        }, request);
    }

    /// <summary>
    /// Each ID value is sent as a double inside one "customIdentifiers" object.
    /// </summary>
    public void SetCustomIds(Dictionary<string, int> ids)
    {
        var json = new JSONObject();
        foreach(var id in ids)
        {
            json.Add(id.Key, new JSONValue((double)id.Value));
        }

        var request = new GenericRequest("customIds/add", "customIdentifiers", json);

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(resp => {
            CheckForSuccessAndLoadNewGameState(resp);
        }, request);
    }

    /// <summary>
    /// Equips the card as the active hero. The callback must not be null.
    /// </summary>
    public void ChangeAndRefreshHero(string id, Action<bool> callback)
    {
        var request = new GenericRequest("card/equip", "cardId", id);

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(resp => {
            callback( CheckForSuccessAndLoadNewGameState(resp) );
        }, request);
    }

    #region Response Parsing
    
    /// <summary>
    /// Both outputs stay null when the response is null, has no "error", or the error object lacks
    /// those fields. A non-null code is what GotTranslatedUserIds and GotBasicUserInfoResponse use
    /// to detect failure.
    /// </summary>
    public static void ParseErrorFromResponse(JSONObject response, out string code, out string message)
    {
        code = null;
        message = null;
        
        if (response != null && response.ContainsKey("error"))
        {
            var error = response.GetObject("error");
            
            if (error.ContainsKey("code"))
            {
                code = error.GetString("code");
            }

            if (error.ContainsKey("message"))
            {
                message = error.GetString("message");
            }
        }
    }

    /// <summary>
    /// Any "error" key means failure, whatever it contains. With notify set, GameController
    /// receives the parsed code and message, either of which may be null. Otherwise the full body
    /// is logged.
    /// </summary>
    public static bool CheckForSuccess(JSONObject response, bool notifyControllerAboutErrors)
    {
        if (response == null || response.ContainsKey("error"))
        {
            if (notifyControllerAboutErrors)
            {
                string code = null, message = null;
                ParseErrorFromResponse(response, out code, out message);

                Singleton<GameController>.Instance.ServerErrorOccurred(code, message);
            }
            else
            {
                Logger.Error("Server error: " + (response==null ? "response is null" : response.ToString()));
            }

            return false;
        }

        return true;
    }

    #endregion

    #region Transactions

    /// <summary>
    /// Skipped silently when AllowPendingTransactions is false.
    /// </summary>
    private void AddPendingTransaction(string name)
    {
        if (!AllowPendingTransactions)
        {
            return;
        }

        pendingTransactions.Add(name);
    }

    /// <summary>
    /// Removing a name that is not present is harmless: HashSet.Remove just returns false.
    /// </summary>
    private void RemovePendingTransaction(string name)
    {
        pendingTransactions.Remove(name);
    }

    public void ClearAllPendingTransactions()
    {
        pendingTransactions.Clear();
    }

    /// <summary>
    /// Removes the entry before checking, so an error reply also ends the wait.
    /// </summary>
    protected bool ServerTransactionDone(JSONObject json, string transactionName, bool notifyControllerAboutErrors = true)
    {
        RemovePendingTransaction(transactionName);
        return CheckForSuccessAndLoadNewGameState(json, notifyControllerAboutErrors);
    }

    /// <summary>
    /// The whole reply is passed to LoadDataFromJson, but only after the error check passes.
    /// </summary>
    protected bool CheckForSuccessAndLoadNewGameState(JSONObject response, bool notifyControllerAboutErrors = true)
    {
        if (CheckForSuccess(response, notifyControllerAboutErrors))
        {
            Singleton<GameController>.Instance.LoadDataFromJson(response);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Same check as CheckForSuccessAndLoadNewGameState, but it hands the reply to LoadPlayerDetail
    /// instead.
    /// </summary>
    protected bool CheckForSuccessAndLoadPlayerDetail(JSONObject response, bool notifyControllerAboutErrors = true)
    {
        if (CheckForSuccess(response, notifyControllerAboutErrors))
        {
            Singleton<GameController>.Instance.LoadPlayerDetail(response);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Also requires the game to be online, whereas the overload that takes a name checks only the
    /// set.
    /// </summary>
    public bool IsWaitingForServerReply()
    {
        return pendingTransactions.Count > 0 && Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline;
    }

    public bool IsWaitingForServerReply(string eventToReply)
    {
        return pendingTransactions.Contains(eventToReply);
    }

    /// <summary>
    /// Returns null when neither amount is positive. Otherwise the object holds only the positive
    /// amounts; for example, 100 coins and 0 gems give {"COINS":100}. Negative amounts are treated
    /// like zero.
    /// </summary>
    protected JSONValue GetCurrencyUsedObject(int coins, int gems)
    {
        if (gems <= 0 && coins <= 0)
        {
            return null;
        }
        
        var currencyUsedJson = new JSONObject();
        
        if (coins > 0)
        {
            currencyUsedJson.Add("COINS", coins);
        }
        
        if (gems > 0)
        {
            currencyUsedJson.Add("GEMS", gems);
        }

        return currencyUsedJson;
    }

    #endregion

    #region Black Market

    /// <summary>
    /// Buys a black market item. Errors are only logged, and any cards received come back as a
    /// list, or null when there are none.
    /// </summary>
    public void BlackMarketPurchase(int coins, int gems, string ItemId, string type,  int amount, int hasbought, Action<bool, List<string>> callback)
    {
        var request = new GenericRequest("shop/buyblackgoods", new List<Pair<string, JSONValue>>
        { 
            Pair.Of("id", new JSONValue(ItemId)),
            Pair.Of(CurrencyUsed, GetCurrencyUsedObject(coins, gems)),
            Pair.Of("type", new JSONValue(type)),
            Pair.Of("amount", new JSONValue(amount)),
            Pair.Of("hasBought", new JSONValue(hasbought))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json, false);

            List<string> receivedCards = ParseReceivedCards(json);

            if (callback != null)
            {
                callback(requestSuccesful, receivedCards);
            }
        }, request);
    }

    /// <summary>
    /// The item list is loaded from the reply even when the error check fails.
    /// </summary>
    public void UpdateBlackMarketItem(string userId, Action <bool> callback)
    {
        GenericRequest request = new GenericRequest("shop/getblackinfo", new List<Pair<string, JSONValue>>
        {
            Pair.Of("userId", new JSONValue(userId))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json);

            Singleton<GameState>.Instance.ConfigurationData.LoadBlackMarketItems(json);

            if (callback != null)
            {
                callback(requestSuccesful);
            }
        }, request);
    }

    /// <summary>
    /// Pays to refresh the black market. As in UpdateBlackMarketItem, the items are reloaded
    /// whatever the result.
    /// </summary>
    public void RefreshBlackMarket(int coins, int gems, Action <bool> callback)
    {
        GenericRequest request = new GenericRequest("shop/refreshblack", new List<Pair<string, JSONValue>>
        {
            Pair.Of(CurrencyUsed, GetCurrencyUsedObject(coins, gems))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json);

            Singleton<GameState>.Instance.ConfigurationData.LoadBlackMarketItems(json);

            if (callback != null)
            {
                callback(requestSuccesful);
            }
        }, request);
    }

    /// <summary>
    /// The callback runs only on success, so a failure gives the caller no signal.
    /// </summary>
    public void RefreshBlackMarketForFree(Action callback)
    {
        GenericRequest request = new GenericRequest("shop/refreshblackfree");

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json);

            Singleton<GameState>.Instance.ConfigurationData.LoadBlackMarketItems(json);

            if (requestSuccesful && callback != null)
            {
                callback();
            }
        }, request);
    }

    /// <summary>
    /// Sale items are loaded from the reply regardless of the error check.
    /// </summary>
    public void UpdateOnSale(string userId, Action <bool> callback)
    {
        GenericRequest request = new GenericRequest("shop/getsellinfo", new List<Pair<string, JSONValue>>
        {
            Pair.Of("userId", new JSONValue(userId))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json);

            Singleton<GameState>.Instance.ConfigurationData.LoadOnSaleItemsFromJson(json);

            if (callback != null)
            {
                callback(requestSuccesful);
            }
        }, request);
    }

    /// <summary>
    /// Buys a sale item. Errors are only logged, and hasbought is sent as a JSON boolean.
    /// </summary>
    public void OnSalePurchase(int coins, int gems, string ItemId, bool hasbought, Action<bool> callback)
    {
        var request = new GenericRequest("shop/buysellgoods", new List<Pair<string, JSONValue>>
        { 
            Pair.Of("id", new JSONValue(ItemId)),
            Pair.Of(CurrencyUsed, GetCurrencyUsedObject(coins, gems)),
            Pair.Of("hasBought", new JSONValue(hasbought))
        });

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json, false);

            if (callback != null)
            {
                callback(requestSuccesful);
            }
        }, request);
    }

    #endregion

    #region Card Market

    /// <summary>
    /// Buys one card with the given currency. Errors are only logged.
    /// </summary>
    public void BuyCard(int coins, int gems, string cardId, Action<bool> callback)
    {
        var request = new GenericRequest("card/buyCard", new List<Pair<string, JSONValue>>
        { 
            Pair.Of(CurrencyUsed, GetCurrencyUsedObject(coins, gems)),
            Pair.Of("cardId", new JSONValue(cardId))
        });
        
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json => {
            bool requestSuccesful = CheckForSuccessAndLoadNewGameState(json, false);

            if (callback != null)
            {
                callback(requestSuccesful);
            }
        }, request);
    }

    #endregion

    /// <summary>
    /// Converts reward entries into ActivityReward objects. "cards" is normalized to "CARDS", and
    /// each card ID becomes its own reward with amount 1. Other types read "rewardAmount". For
    /// example, a cards entry listing two IDs yields two rewards.
    /// </summary>
    public List<GameConfigurationData.ActivityReward> GetRewards(JSONArray rewards)
    {
        var activityRewards = new List<GameConfigurationData.ActivityReward>();

        foreach (var reward in rewards)
        {
            var rewardJson = reward.Obj;

            string rewardType = rewardJson.GetString("rewardType");

            if (rewardType.Equals("cards"))
            {
                rewardType = "CARDS";
            }

            if (rewardType.Equals("CARDS"))
            {
                var cardIds = rewardJson.GetArray("cards");

                foreach (var cardId in cardIds)
                {
                    activityRewards.Add(new GameConfigurationData.ActivityReward("CARDS", cardId.Str, 1));
                }
            }
            else
            {
                var amount = (int)rewardJson.GetNumber("rewardAmount");

                activityRewards.Add(new GameConfigurationData.ActivityReward(rewardType, string.Empty, amount));
            }
        }

        return activityRewards;
    }

    /// <summary>
    /// Delegates to the IAP handler, so Initialize must have run first.
    /// </summary>
    public void CheckMissingOrder()
    {
        iapHandler.CheckMissingOrder();
    }

    /// <summary>
    /// Reports an order id to the server. The callback runs whatever the result.
    /// </summary>
    public void HandleMissingOrder(string orderId, Action callback)
    {        
        GenericRequest request = new GenericRequest("iap/missingOrder", "orderId", orderId);

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
        {
            CheckForSuccessAndLoadNewGameState(json);

            if (callback != null)
            {
                callback();
            }

        }, request);
    }

    /// <summary>
    /// The enum is cast to double so it is sent as a JSON number.
    /// </summary>
    public void UseHeartDrag(HeartDragType type, Action callback = null)
    {        
        GenericRequest request = new GenericRequest("useHeartDrag", "dragType", (double)type);

        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                CheckForSuccessAndLoadNewGameState(json);
                
                if (callback != null)
                {
                    callback();
                }
                
            }, request);
    }

    /// <summary>
    /// Records an ad watched for hearts; the callback gets whether the reply passed the check and
    /// its state was loaded.
    /// </summary>
    public void WatchAddHeartAd(Action <bool> callback)
    {        
        GenericRequest request = new GenericRequest("watchAddHeartAd");
        
        SceneSingleton<HttpRequestDispatcher>.Instance.DispatchRequest(json =>
            {
                bool wasSuccessful = CheckForSuccessAndLoadNewGameState(json);
                
                if (callback != null)
                {
                    callback(wasSuccessful);
                }
                
            }, request);
    }
}

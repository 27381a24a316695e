/*
 * Turns gameplay, purchase, social and error signals into analytics events sent through an
 * AnalyticsController. The controller is built once in Awake, and the user must be set with
 * SetUser before StartSession will open a session; pausing the app ends the session and resuming
 * starts it again. Run-related game events arrive through the EventController listener and drive a
 * RunTimer component that lives only between a run start and its end or abort. Almost every public
 * method builds a SimpleDesignEvent from a category path plus one or more named values and hands
 * it to the controller. A few one-shot events are deduplicated by flags kept in the game's
 * meta-event store.
 */
using System;
using System.Collections.Generic;
using Assets.valrara.Analytics.Event.Implementation;
using Boomlagoon.Analytics;
using Boomlagoon.Analytics.Event;
using Boomlagoon.Analytics.Event.Interface;
using Boomlagoon.Analytics.Request;
using Boomlagoon.Analytics.User;
using Boomlagoon.Localization;
using UnityEngine;
using Platform = Boomlagoon.Analytics.User.Platform;


namespace Boomlagoon.Monsu.Analytics
{
    /// <summary>
    /// Scene singleton that survives scene loads, so one instance keeps the analytics session and
    /// run timer for the whole app lifetime.
    /// </summary>
    class MonsuAnalytics : SceneSingleton<MonsuAnalytics>
    {
        /// <summary>
        /// Set only by SetUser; StartSession refuses to run while it is null, and EndSession wraps
        /// it in a new AnalyticsSession as is.
        /// </summary>
        private AnalyticsUser user;
        /// <summary>
        /// Created in Awake; every logging method goes through it, so none of them can be called
        /// before Awake has run.
        /// </summary>
        private AnalyticsController analyticsController;
        /// <summary>
        /// Guards StartSession against opening a second session; set true after a session starts
        /// and false by EndSession.
        /// </summary>
        private bool sessionActive = false;
        /// <summary>
        /// Non-null only between RunStarted and RunEnded or RunAborted; StopRunTimer destroys the
        /// component and clears this field.
        /// </summary>
        private RunTimer runTimer;
     
        protected override void Awake()
        {
            base.Awake();

            // Keeps this object, and the dispatcher and timer components added to it, alive across
            // scene changes.
            DontDestroyOnLoad(gameObject);
            // The request dispatcher is added as a component on this same object, so it shares its
            // lifetime.
            analyticsController = new AnalyticsController("1.0.0.0", gameObject.AddComponent<AnalyticsRequestDispatcher>());
            // Keys come from environment variables; when one is unset, the ?? passes an empty
            // string instead of null.
            analyticsController.EnableAnalytics(new Boomlagoon.Analytics.GameAnalytics.GameAnalytics(
                Environment.GetEnvironmentVariable("MONSU_ANALYTICS_GAME_KEY") ?? string.Empty,
                Environment.GetEnvironmentVariable("MONSU_ANALYTICS_SECRET_KEY") ?? string.Empty));
        }

        void Start()
        {
            // Start listening for events
            Singleton<EventController>.Instance.EventListeners += OnGameEvent;
        }

        /// <summary>
        /// Routes EventController notifications; data is interpreted according to the event, and
        /// events not listed here are ignored.
        /// </summary>
        private void OnGameEvent(GameEvent gameEvent, object data)
        {
            switch (gameEvent)
            {
                case GameEvent.RunningResultsReceived:
                    // The as-cast yields null for data of any other type, and LogRunningResults
                    // then returns without logging.
                    LogRunningResults(data as Pair<Dictionary<string, float>, HashSet<CardDefinition>>);
                    break;
                case GameEvent.RunStarted:
                    StartRunTimer();
                    break;
                case GameEvent.RunEnded:
                    // A normal run end logs the run time; an abort (below) discards it.
                    StopRunTimer(true);
                    break;
                // Pause toggles arriving while no run is being timed are dropped.
                case GameEvent.RunPauseToggled:
                    if (runTimer != null)
                    {
                        // Data must be a boxed bool here; the cast throws for null or any other
                        // type.
                        runTimer.TogglePause((bool) data);
                    }
                    break;
                case GameEvent.RunAborted:
                    StopRunTimer(false);
                    break;
            }
        }

        /// <summary>
        /// Builds a fresh user each call, replacing any earlier one; the session already running
        /// keeps its own AnalyticsSession until restarted.
        /// </summary>
        public void SetUser(string userId)
        {
            // Generate User
            user = new BasicAnalyticsUser(userId);

            // On iOS and Android the platform also records whether Facebook is logged in at this
            // moment; other runtime platforms leave Platform as the BasicAnalyticsUser constructor
            // set it.
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    if (Singleton<GameController>.Instance.SocialController.IsSocialProviderLoggedIn(
                        SocialUserInformation.SocialNetworkIdentifier.Facebook))
                    {
                        user.Platform = Platform.IOSFacebook;
                    }
                    else
                    {
                        user.Platform = Platform.IOS;
                    }
                    break;
                case RuntimePlatform.Android:
                    if (Singleton<GameController>.Instance.SocialController.IsSocialProviderLoggedIn(
                        SocialUserInformation.SocialNetworkIdentifier.Facebook))
                    {
                        user.Platform = Platform.AndroidFacebook;
                    }
                    else
                    {
                        user.Platform = Platform.Android;
                    }
                    break;
            }

            // Device details are read from Unity's SystemInfo at the time of the call, not
            // refreshed later.
            user.Device = SystemInfo.deviceModel;
            user.OSMajorVersion = SystemInfo.operatingSystem;
            user.IpAddress = Network.player.ipAddress;
            user.Language = Localization.Localization.ActiveLanguage.ISO_639_3();
        }

        /// <summary>
        /// Called directly and from OnApplicationPause on resume; the sessionActive flag makes
        /// repeated calls no-ops until EndSession runs.
        /// </summary>
        public void StartSession()
        {
            if (sessionActive)
            {
                return;
            }

            if (user == null)
            {
                Logger.Error("Cannot start analytics session, SetUser() has not been called.", false);
                return;
            }

            // An empty testing group only produces a warning event; the session still starts.
            if (string.IsNullOrEmpty(Singleton<GameController>.Instance.TestingGroup))
            {
                LogWarning("Testing group is set to an empty string", ErrorSeverity.Warning);
            }

            string productNumber = "1.0.0.0" + Singleton<GameController>.Instance.TestingGroup;
            analyticsController.StartSession(new AnalyticsSession(user), productNumber);
            sessionActive = true;
        }

        /// <summary>
        /// Has no sessionActive or null-user check of its own; it always forwards to the controller
        /// and clears the flag.
        /// </summary>
        public void EndSession()
        {
            string productNumber = "1.0.0.0" + Singleton<GameController>.Instance.TestingGroup;
            analyticsController.EndSession(new AnalyticsSession(user), productNumber);
            sessionActive = false;
        }

        public void SendAllEvents()
        {
            analyticsController.SendAllEvents();
        }

        /// <summary>
        /// GameEventAdapter converts the enum and count into a design event stamped with the
        /// controller's current session and build.
        /// </summary>
        public void LogEvent(GameEvent gameEvent, int timesOccurred)
        {
            analyticsController.LogEvent(GameEventAdapter.ConvertToDesignEvent(gameEvent, timesOccurred,
                analyticsController.Session, analyticsController.Build));
        }

        /// <summary>
        /// Unity calls this on pause and resume: pausing ends the session and resuming starts a new
        /// one, which requires SetUser to have been called earlier.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                EndSession();
            }
            else
            {
                StartSession();
            }
        }

        public void LogNewUser()
        {
            analyticsController.LogEvent(
                SimpleDesignEvent.Build(analyticsController, "user")
                .Add("new_user_created", 1)
                );
        }

        public void LoggedIntoGameCenter()
        {
            analyticsController.LogEvent(
                SimpleDesignEvent.Build(analyticsController, "user")
                .Add("logged_into_gamecenter", 1)
                );
        }

        public void LoggedIntoFacebook()
        {
            analyticsController.LogEvent(
                SimpleDesignEvent.Build(analyticsController, "user")
                .Add("logged_into_facebook", 1)
                );
        }

        /// <summary>
        /// The purchase event is tagged with the categories "iap" and the given specifier, and
        /// carries the purchase type name, money and sequence number.
        /// </summary>
        public void IAPurchaseMade(PurchaseType iapType, Money moneyUsed, string iapCategorySpecifier, int purchaseSequenceNumber)
        {
            PurchaseEvent purchaseEvent = new PurchaseEvent(analyticsController.Session, analyticsController.Build, iapType.ToString(), new[] { "iap", iapCategorySpecifier }, moneyUsed, purchaseSequenceNumber);

            analyticsController.LogEvent(purchaseEvent);
        }

        /// <summary>
        /// Reads the current gem balance and passes balance plus cost on, e.g. balance 40 and cost
        /// 10 give 50.
        /// </summary>
        public void ItemPurchasedWithGems(string purchaseId, int costInGems, string categoryId = null)
        {
            int gemBalance = Singleton<GameState>.Instance.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS);
            ItemPurchased(purchaseId, costInGems, "with_gems", gemBalance + costInGems, categoryId);
        }

        public void ItemPurchasedWithCoins(string purchaseId, int costInCoins, string categoryId = null)
        {
            int coinBalance = Singleton<GameState>.Instance.Wallet.GetBalanceForCurrency(Wallet.Currency.COINS);
            ItemPurchased(purchaseId, costInCoins, "with_coins", coinBalance + costInCoins, categoryId);
        }

        /// <summary>
        /// Category path is "purchases", the currency category, then the specific category when it
        /// is non-empty; e.g. a coin card upgrade becomes purchases/with_coins/card_upgrade with
        /// the cost stored under the purchase id.
        /// </summary>
        private void ItemPurchased(string purchaseId, int cost, string currencyCategory, int currencyLeft, string specificCategory = null)
        {
            // Capacity 3 matches the most categories this path can hold.
            List<string> categories = new List<string>(3){"purchases", currencyCategory};
            if(!String.IsNullOrEmpty(specificCategory))
            {
                categories.Add(specificCategory);
            }
            var designEvent = SimpleDesignEvent.Build(analyticsController, categories.ToArray())
                .Add(purchaseId, cost);
            analyticsController.LogEvent(designEvent);
        }

        public void CardPackPurchased(string shop)
        {
            // The shop name is appended directly to the key, e.g. shop "Daily" gives
            // "cardPackBoughtDaily".
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "CardPackPurchased")
                .Add("cardPackBought" + shop, 1);
            analyticsController.LogEvent(designEvent);
        }

        /// <summary>
        /// Logs two events: the new level under the card's name, then a coin purchase of the card
        /// id under the card_upgrade category.
        /// </summary>
        public void CardUpgraded(string cardId, string cardName, int cardLevel, int cardCost)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "cardUpgraded")
                .Add(cardName, cardLevel);
            analyticsController.LogEvent(designEvent);
            ItemPurchasedWithCoins(cardId, cardCost, "card_upgrade");
        }

        public void PlayerReceivedUselessCard()
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "uselessReceived")
                .Add("uselessCardReceived", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void ReviveScreenShown(int reviveCount)
        {
            // Key is one-based: reviveCount 0 gives "revive_prompt_1_shown".
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "mainmenuviews", "revive")
                .Add("revive_prompt_" + (reviveCount+1) + "_shown", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void GemsConvertedToCoins(int gems)
        {
            // Zero conversions are skipped; any other amount, including a negative one, is logged.
            if (gems == 0)
            {
                return;
            }
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "gem_conversion")
                .Add("gems_to_coins", gems);
            analyticsController.LogEvent(designEvent);
        }

        public void TournamentEnded(int position, int friendCount, int prize)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "tournamentEnded")
                .Add("playerPosition", position)
                .Add("friendCount", friendCount)
                .Add("tournamentPrize", prize);
            analyticsController.LogEvent(designEvent);
        }

        /// <summary>
        /// Duration is rounded to whole seconds, e.g. 90.6 seconds is logged as 91.
        /// </summary>
        public void TutorialEnded(int runCount, TimeSpan duration)
        {
            int durationInt = (int)Mathf.RoundToInt((float)duration.TotalSeconds);
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "tutorialEnded")
                .Add("runCount", (int)runCount)
                .Add("duration", durationInt);
            analyticsController.LogEvent(designEvent);
        }

        public void BragShown(string bragSent)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "bragShown")
                .Add(bragSent, 1);
            analyticsController.LogEvent(designEvent);
        }

        public void OfferBundleShownToPlayer(PurchaseType type)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "offers", type.ToString())
                .Add("offerShown", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void PlayerUsedConsumable(ConsumablesStorage.ConsumableType type)
        {
            // The consumable enum is converted to its name, e.g. a value named Magnet gives the
            // category "consumable_Magnet".
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "consumables", "consumable_" + type)
                .Add("consumable_used", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void PlayerUsedRevive(int reviveCount, ResourceType currency, int cost)
        {
            // Count and currency are merged into the key with the cost as value, e.g. count 2 and
            // a currency named Gems give "revive2_with_Gems".
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "revive")
                .Add("revive"+ reviveCount + "_with_" + currency, cost);
            analyticsController.LogEvent(designEvent);
        }

        public void TutorialStepDone(string stepName)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "tutorial")
                .Add(stepName, 1);
            analyticsController.LogEvent(designEvent);
        }

        public void EvolveFunnelStepDone(string stepName)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "evolve_step")
                .Add(stepName, 1);
            analyticsController.LogEvent(designEvent);
        }

        /// <summary>
        /// Sends this event at most once per card id by keeping a flag in the meta-event store.
        /// </summary>
        public void SlotUnlockDialogShown(string cardId)
        {
            string metaEventName = "Analytics_SlotUnlockDiagShown_" + cardId;
            if (Singleton<GameController>.Instance.MetaEventsHandler.DoesMetaEventExist(metaEventName))
            {
                // already sent that event
                return;
            }

            // bookmarking
            Singleton<GameController>.Instance.MetaEventsHandler.SetMetaEventData(metaEventName, 1);

            // The flag is set before the event is logged and committed only afterwards, so the
            // pending change is saved together with the logged event.
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "evolve", cardId)
                .Add("slot_unlock_dialog_shown", 1);
            analyticsController.LogEvent(designEvent);

            Singleton<GameController>.Instance.MetaEventsHandler.CommitPendingChanges();
        }

        public void SlotUnlocked(string cardId)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "evolve", cardId)
                .Add("slot_unlocked", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void EvolvableCardUpgradeDone(string cardId, int previousLvl)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "evolve", cardId)
                .Add("card_upgrade_done_lvl_" + previousLvl, 1);
            analyticsController.LogEvent(designEvent);
        }

        public void ReceivedNewCard(string cardName, string boughtFrom)
        {
            // One event carries two entries, the card name and the source, each with value 1.
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "receivedCards")
                .Add(cardName, 1).Add(boughtFrom, 1);
            analyticsController.LogEvent(designEvent);
        }

        public void OpenedNewView(string viewName)
        {
            var designEvent = SimpleDesignEvent.Build(analyticsController, "mainmenuviews")
                .Add(viewName, 1);
            analyticsController.LogEvent(designEvent);
        }

        // NOT ENOUGH PROMPTS

        public void NotEnoughHeartsHappened()
        {
            // The four hearts prompt events share the path not_enough_prompts/hearts and differ
            // only in the key, so a funnel can be read from one category.
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "not_enough_prompts", "hearts")
                .Add("prompt_shown", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void NotEnoughHeartsFacebookClicked()
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "not_enough_prompts", "hearts")
                .Add("facebook_clicked", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void HeartsBuyButtonClicked()
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "not_enough_prompts", "hearts")
                .Add("heart_purchase_clicked", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void HeartsPurchaseCompleted()
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "not_enough_prompts", "hearts")
                .Add("heart_purchase_completed", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void NotEnoughGemsPromptShown()
        {
            // The gem prompt events share the path not_enough_prompts/gems, mirroring the hearts
            // group above.
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "not_enough_prompts", "gems")
                .Add("prompt_shown", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void FirstBuyGemsButtonClicked()
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "not_enough_prompts", "gems")
                .Add("gem_pack1_clicked", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void MaxBuyGemsButtonClicked()
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "not_enough_prompts", "gems")
                .Add("gem_pack_max_clicked", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void FirstGemPackPurchaseCompleted()
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "not_enough_prompts", "gems")
                .Add("gem_pack1_purchase_compeleted", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void MaxGemPackPurchaseCompleted()
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "not_enough_prompts", "gems")
                .Add("gem_pack_max_purchase_compeleted", 1);
            analyticsController.LogEvent(designEvent);
        }

        /// <summary>
        /// Deduplicated per bonus tier like SlotUnlockDialogShown, but it tests the stored value
        /// for non-zero instead of whether the entry exists.
        /// </summary>
        public void BonusMissionMissedShown(int bonusTier)
        {
            string metaEventName = "Analytics_BonusMissionMissedShown_" + bonusTier;
            if (Singleton<GameController>.Instance.MetaEventsHandler.GetMetaEventData(metaEventName) != 0)
            {
                // already sent that event
                return;
            }

            // bookmarking
            Singleton<GameController>.Instance.MetaEventsHandler.SetMetaEventData(metaEventName, 1);

            // Tier numbers become part of the category path, e.g. tier 2 gives
            // bonusMission/price_tiers/tier_2.
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "bonusMission", "price_tiers", "tier_" + bonusTier)
                .Add("bonus_mission_timeout", 1);
            analyticsController.LogEvent(designEvent);

            Singleton<GameController>.Instance.MetaEventsHandler.CommitPendingChanges();
        }

        public void BonusMissionReactivated(int bonusTier)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "bonusMission", "price_tiers", "tier_" + bonusTier)
                .Add("bonus_mission_reactivated", 1);
            analyticsController.LogEvent(designEvent);
        }

        public void BonusMissionCompleted(int consecutiveBonusMissionsCompleted)
        {
            // The streak length is the logged value, not part of the key.
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "bonusMission", "streakLength")
                .Add("bonus_mission_completed", consecutiveBonusMissionsCompleted);
            analyticsController.LogEvent(designEvent);
        }

        public void RunStarted(int heartsLeft, int heartMessagesLeft, int heartPrompted, int cardsOwned)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "runStarted")
                .Add("heartsLeft", heartsLeft)
                .Add("heartMessagesLeft", heartMessagesLeft)
                .Add("heartsPrompted", heartPrompted)
                .Add("cardsOwned", cardsOwned);
            analyticsController.LogEvent(designEvent);
        }

        public void EnergyRequested(int heartsLeft, int heartMessagesLeft)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "energyRequested")
                .Add("heartsLeft", heartsLeft)
                .Add("heartMessagesLeft", heartMessagesLeft);
            analyticsController.LogEvent(designEvent);
        }

        public void MissionAttempted(string missionName, int missionDifficulty)
        {
            // Name and difficulty are concatenated without a separator, e.g. "collect" and 3 give
            // "collect3"; MissionCompleted uses the same key under a different category.
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "missions", "mission_attempts")
                .Add(missionName + missionDifficulty, 1);
            analyticsController.LogEvent(designEvent);
        }

        public void MissionCompleted(string missionName, int missionDifficulty)
        {
            SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "missions", "mission_completions")
                .Add(missionName + missionDifficulty, 1);
            analyticsController.LogEvent(designEvent);
        }

        /// <summary>
        /// For each card used, logs its id plus the changed-card count as key with the run score as
        /// value; e.g. cards A and B, changedCards 1 and score 500 give "A 1" and "B 1" each worth
        /// 500.
        /// </summary>
        private void CardsUsedForRun(HashSet<CardDefinition> usedCards, float scoreAchieved, float changedCards)
        {
            List<string> cardIds = new List<string>();
            foreach (var card in usedCards)
            {
                SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "cards", "single_card_usage")
                    .Add(card.ID + " " + changedCards, scoreAchieved);
                analyticsController.LogEvent(designEvent);
                cardIds.Add(card.ID);
            }
            // A run with no cards still gets one usage entry so runs without cards stay
            // comparable.
            if (usedCards.Count == 0)
            {
                SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "cards", "no_card_usage")
                    .Add("no_cards " + changedCards, scoreAchieved);
                analyticsController.LogEvent(designEvent);
            }

            // Sorting makes the combination key independent of the hash set's enumeration order,
            // so the same card set always yields the same key, e.g. "A-B 1".
            cardIds.Sort(new CardIdComparer());
            if (usedCards.Count > 0)
            {
                SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "cards", "card_combination_usage")
                    .Add(string.Join("-", cardIds.ToArray()) + " " + changedCards, scoreAchieved);
                analyticsController.LogEvent(designEvent);
            }

            // The selected card count is always logged; a separate flag event marks runs using
            // exactly three cards.
            analyticsController.LogEvent(SimpleDesignEvent.Build(analyticsController, "run_stats").Add("selected_card_count", usedCards.Count));
            if (usedCards.Count == 3)
            {
                analyticsController.LogEvent(SimpleDesignEvent.Build(analyticsController, "run_stats").Add("three_cards_used", 1));
            }
        }


        /// <summary>
        /// Only sets of zero to three cards produce an event; larger sets log nothing. Ids here are
        /// joined in set enumeration order without sorting.
        /// </summary>
        public void CardsUsedInTutorial(HashSet<CardDefinition> usedCards)
        {
            List<string> cardIds = new List<string>();
            foreach (var card in usedCards)
            {
                cardIds.Add(card.ID);
            }

            if (usedCards.Count == 0)
            {
                SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "cards", "no_cards_used_in_tutorial")
                    .Add("no_cards_in_tutorial", 1);
                analyticsController.LogEvent(designEvent);
            }

            if (usedCards.Count == 1)
            {
                SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "cards", "one_card_used_in_tutorial")
                    .Add(string.Join("-", cardIds.ToArray()), 1);
                analyticsController.LogEvent(designEvent);
            }

            if (usedCards.Count == 2)
            {
                SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "cards", "two_cards_used_in_tutorial")
                    .Add(string.Join("-", cardIds.ToArray()), 1);
                analyticsController.LogEvent(designEvent);
            }

            if (usedCards.Count == 3)
            {
                SimpleDesignEvent designEvent = SimpleDesignEvent.Build(analyticsController, "cards", "three_cards_used_in_tutorial")
                    .Add(string.Join("-", cardIds.ToArray()), 1);
                analyticsController.LogEvent(designEvent);
            }
        }

        /// <summary>
        /// Expects the dictionary to hold every key read below; the indexer throws
        /// KeyNotFoundException if any is missing.
        /// </summary>
        private void LogRunningResults(Pair<Dictionary<string, float>, HashSet<CardDefinition>> resultPair)
        {
            if (resultPair == null)
            {
                return;
            }
            string[] group = { "run_stats" };
            Dictionary<string, float> typeMap = resultPair.First;
            // All core run values go out in one event; note the "heartMessages" entry is logged
            // under the key "heartsMessagesLeft".
            analyticsController.LogEvent(
              SimpleDesignEvent.Build(analyticsController, group)
                      .Add("distance", typeMap["distance"])
                      .Add("gems", typeMap["gems"])
                      .Add("coins", typeMap["coins"])
                      .Add("diamonds", typeMap["diamonds"])
                      .Add("score", typeMap["score"])
                      .Add("destructionScore", typeMap["destructionScore"])
                      .Add("distanceScore", typeMap["distanceScore"])
                      .Add("diamondScore", typeMap["diamondScore"])
                      .Add("heartsLeft", typeMap["heartsLeft"])
                      .Add("heartsMessagesLeft", typeMap["heartMessages"])
                );
            // Any positive highscore value counts as a new highscore and logs a separate flag
            // event.
            if (typeMap["highscore"] > 0)
            {
                analyticsController.LogEvent(
                    SimpleDesignEvent.Build(analyticsController, group).Add("highscore", 1)
                );
            }

            // Card usage is logged last, keyed by the same score and changed-card count from this
            // dictionary.
            CardsUsedForRun(resultPair.Second, typeMap["score"], typeMap["changedCards"]);
        }

        public void PlayerDied(BattleEntity.DamageSourceType reason, BattleEntity from, WorldPart part)
        {
            // Category path is player_deaths, the world part's name and the damage source; null
            // part or entity are replaced by fixed placeholder names so the event is still logged.
            analyticsController.LogEvent(SimpleDesignEvent.Build(
                analyticsController, "player_deaths",
                part != null ? part.name : "null_world_part", reason.ToString())
                .Add(from != null ? from.name : "null_battle_entity", 1)
             );
        }

        /// <summary>
        /// A second start without a stop keeps the existing component and resets its time instead
        /// of adding another.
        /// </summary>
        private void StartRunTimer()
        {
            if (runTimer != null)
            {
                Logger.Error("Attempting to start a runTimer when one is already assigned, this should never happen. Resetting run time.", false);
                runTimer.ResetTime();
            }
            else
            {
                runTimer = gameObject.AddComponent<RunTimer>();
            }
        }

        /// <summary>
        /// Called with true for a normal end and false for an abort; with no active timer it logs
        /// an error and does nothing else.
        /// </summary>
        private void StopRunTimer(bool logRunTime)
        {
            if (runTimer == null)
            {
                Logger.Error("Attempted to stop a runTimer even though it is null. Ignoring.", false);
                return;
            }

            if (logRunTime)
            {
                analyticsController.LogEvent(SimpleDesignEvent.Build(analyticsController, "run_stats")
                .Add("run_time_seconds", runTimer.RunTime));
            }

            // The component is destroyed and the field cleared so the next RunStarted creates a
            // fresh timer.
            Destroy(runTimer);
            runTimer = null;
        }

        /// <summary>
        /// Unlike LogError and LogException, warnings go only to analytics, not to the local
        /// Logger.
        /// </summary>
        public void LogWarning(string warningMessage, ErrorSeverity severity = ErrorSeverity.Warning)
        {
            analyticsController.LogEvent(new ErrorMessageEvent(analyticsController.Session, analyticsController.Build, warningMessage, severity));
        }

        public void LogException(Exception exception, ErrorSeverity severity = ErrorSeverity.Error)
        {
            // Message and stack trace are joined with " - " into one string, sent both to the
            // local Logger and as the event text.
            string exceptionMessage = exception.Message + " - " + exception.StackTrace;
            Logger.Error("Exception logged: " + exceptionMessage, false);
            analyticsController.LogEvent(new ErrorMessageEvent(analyticsController.Session, analyticsController.Build, exceptionMessage, severity));
        }

        public void LogError(string errorMessage, ErrorSeverity severity = ErrorSeverity.Error)
        {
            Logger.Error("Error logged: " + errorMessage, false);
            analyticsController.LogEvent(new ErrorMessageEvent(analyticsController.Session, analyticsController.Build, errorMessage, severity));
        }

        public void AppLaunchedFromNotification(object notificationId)
        {
            // Non-string ids, and null, are logged under the key "null".
            string id = notificationId as string ?? "null";
            analyticsController.LogEvent(SimpleDesignEvent.Build(analyticsController, "notifications").Add(id, 1));
        }

        public void FreeHeartPackPresented()
        {
            analyticsController.LogEvent(SimpleDesignEvent.Build(analyticsController, "misc").Add("free_heartpack_presented", 1));
        }

        public void SharedScoreToTwitter()
        {
            analyticsController.LogEvent(SimpleDesignEvent.Build(analyticsController, "social").Add("score_shared_to_twitter", 1));
        }
    }
}

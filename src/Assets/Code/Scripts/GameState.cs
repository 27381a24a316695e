/*
 * Keeps the player's game data in one singleton: wallet, hearts, cards and card slots,
 * consumables, customization items, achievements and weekly missions. The constructor builds empty
 * containers and gives every defined card an entry at level 0 with 0 copies. LoadDataFromJson then
 * fills the containers from a server response. Most loaders skip their part when the response
 * lacks their key, but achievements are initialised either way. InitializeAfterDataLoaded should
 * follow the load so that achievements get their reward data from ConfigurationData. Card helpers
 * combine CardManager levels with a level cap that comes from configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Boomlagoon.JSON;

//! Object that stores data that is being used in the game.
public class GameState : Singleton<GameState>
{
    public bool needReinitializeCardView = false;
    /// <summary>
    /// Set by LoadMiscData, which stores true when the server's gameState object has no
    /// unlockedClassicMode entry.
    /// </summary>
    public bool unlockedClassicMode = false;
    /// <summary>
    /// Maps a PurchaseType name to its flag. LoadFirstPurchaseState replaces the whole dictionary,
    /// so only purchase types named in the latest response have entries.
    /// </summary>
    public Dictionary<string, bool> isFirstChargeDict = new Dictionary<string, bool>();
    /// <summary>
    /// InitializeNewState and Reset both set this to string.Empty, so after construction it is
    /// empty rather than null.
    /// </summary>
    public string EquippedCard = null;
    public bool NeedShowNotice = true;

    /// <summary>
    /// Read and written only through SetNeedShowCardMatrix and GetNeedShowCardMatrix.
    /// </summary>
    private bool needShowCardMatrix = false;

    //! Constructor
    public GameState()
    {
        // Every container is created here before any loader runs, because the loaders use
        // ConfigurationData, Wallet, OwnedCards and the other properties without null checks.
        this.InitializeNewState();
    }

    //! Configuration data
    public GameConfigurationData ConfigurationData { get; private set; }

    //! Best running distance gained in inidividual game experiences.
    public int BestRunningDistance { get; set; }

    //! Best points gained from an individual game experience.
    public int BestScore { get; set; }

    //! Hearts available
    public RegeneratingStorage GameTickets { get; private set; }

    //! Container for cards the player has ownership of
    public CardManager OwnedCards { get; private set; }

    //! Container for consumables the player has ownership of
    public ConsumablesStorage Consumables { get; private set; }

    /// <summary>
    /// A fresh set replaces this one each time a response contains customizationItems, so the owned
    /// items from separate loads are not merged.
    /// </summary>
    public HashSet<string> OwnedCustomizationItems { get; private set; }

    /// <summary>
    /// Stays null until LoadRivalCustomization builds it, because InitializeNewState never creates
    /// it.
    /// </summary>
    public HashSet<string> RivalCustomizationitems { get; private set; }

    //! Currencies that the player has
    public Wallet Wallet { get; private set; }

    //! The card slots in the game home screen.
    public CardSlotManager CardSlotManager { get; private set; }

    public AchievementManager AchievementsManager { get; private set; }

    //! Contains the mission data of the player.
    public MissionManager CurrentWeeklyMissions { get; private set; }

    //! Load relevant data from response received.
    public void LoadDataFromJson(JSONObject response)
    {
        // Each loader reads its own top-level key of the response. Misc data (currencies, hearts,
        // best score and the classic-mode flag) is applied first.
        this.LoadMiscData(response);

        // Calls InitializeAchievements even when the response has no achievements array.
        this.LoadAchievementsProgress(response);

        // Clears and rebuilds card ownership, sets whether each card's slot is open, then raises
        // GameEvent.LoadOwndCards.
        this.LoadOwnedCards(response);

        this.LoadOwnedCustomization(response);

        this.LoadWeeklyMissionData(response);

        this.LoadOwnedConsumables(response);
        // If isFirstPurchase is missing, the previous isFirstChargeDict is kept.
        this.LoadFirstPurchaseState(response);
    }

    //! Perform neccessary steps after data loading has completed.
    public void InitializeAfterDataLoaded()
    {
        // Call after LoadDataFromJson. Each achievement's reward is looked up in ConfigurationData
        // by its id converted to a string.
        IEnumerable<Achievement> achievements = this.AchievementsManager.GetAchievements();

        foreach (Achievement acheivement in achievements)
        {
            var reward = this.ConfigurationData.GetRewardDef(acheivement.AchievementId.ToString());
            if (reward == null)
            {
                // An achievement without a reward definition is logged and left without reward
                // data, and the loop goes on to the next one.
                Logger.Error("No reward found for achievement: " + acheivement.AchievementId);
                continue;
            }

            acheivement.SetData(reward.Type, reward.Amount);
        }
    }

    //! How many game coins does it take to level up a card to the maximum level.
    public int GetCostToUpgradeCardToMaxLevel(string cardId)
    {
        // GetCardLevel is capped at the maximum, so a card already at the cap skips the loop and
        // costs 0.
        var level = this.GetCardLevel(cardId);
        // A level below 1 returns -1, which sets an unowned card apart from a maxed card that
        // costs 0.
        if (level < 1)
        {
            return -1;
        }

        var cost = 0;
        CardDefinition definition = CardDefinitions.GetDefinitionForCardId(cardId);
        // Adds the cost of each step from the current level up to the cap. For example, level 3
        // with a cap of 5 sums the upgrade costs for levels 3 and 4.
        for (; level < this.GetCardsMaxLevel(); level++)
        {
            cost += this.ConfigurationData.GetUpgradeCostForCard(level, definition.Type);
        }
        return cost;
    }

    //! Card level of a specific card.
    public int GetUncappedCardLevel(string card)
    {
        // Unlike GetCardLevel, this value is not clamped and can be above GetCardsMaxLevel.
        return this.OwnedCards.GetCardLevel(card);
    }

    //! The level the player has unlocked for a card.
    public int GetCardLevel(string card)
    {
        // Clamped to the cap. For example, a stored level of 7 with a cap of 5 returns 5.
        return Mathf.Min(this.OwnedCards.GetCardLevel(card), this.GetCardsMaxLevel());
    }

    //! How many copies of this card the player owns.
    public int GetCardCount(string card)
    {
        return this.OwnedCards.GetCardCount(card);
    }

    //! Get max level cap for all cards
    public int GetCardsMaxLevel()
    {
        // Level 1 is the base and each available upgrade adds one, so 4 upgrade steps give a cap
        // of 5.
        return this.ConfigurationData.GetAvailableCardUpgradeLevelUpCount() + 1;
    }

    //! How many goods you get from using a card to level up another card.
    public int GetCardValuePerLevelForMergableCardUpgrade(string cardId)
    {
        CardDefinition definition = CardDefinitions.GetDefinitionForCardId(cardId);
        return this.ConfigurationData.GetSacrificeValueForUpgradeForCardType(definition.Type);
    }

    //! Can a mergable card be merged.
    public bool CanCardBeMerged(EvolvableCardDefinition def)
    {
        // The card's slot must be open and the merge requirements must be met.
        return this.CardSlotManager.IsSlotOpenedForCard(def.ID) && this.DoesPlayerOwnAllRequiredCardsForMerge(def);
    }

    //! Do you own all cards required to evolve the mergable card.
    public bool DoesPlayerOwnAllRequiredCardsForMerge(EvolvableCardDefinition def, bool requireLevel = true)
    {
        string[] requiredCards = def.CardsRequiredForMerge;
        // A card with no required cards always counts as mergeable.
        if (requiredCards == null)
        {
            return true;
        }

        int level = this.OwnedCards.GetCardLevel(def.ID);
        // Any level above 0 on the evolved card itself blocks a merge, whatever the required
        // cards' levels are.
        if (level > 0) // already mastered
        {
            return false;
        }

        foreach (string cardId in requiredCards)
        {
            // Uses the uncapped level, so a required card above the cap still passes the
            // threshold.
            int requiredLevel = this.GetUncappedCardLevel(cardId);
            if (requireLevel)
            {
                // With requireLevel, each required card must reach the configured evolve level.
                // For example, a threshold of 3 rejects a required card at level 2.
                if (requiredLevel < this.ConfigurationData.GetNumberOfCardLevelsRequiredWhenUsedInEvolve())
                {
                    return false;
                }
            }
            else
            {
                // Without requireLevel, any required card at level 1 or above passes.
                if (requiredLevel < 1) // At least once mastered
                {
                    return false;
                }
            }
        }

        return true;
    }

    //! Primary attribute of the card at this level.
    public float CalculateCardPrimaryAttribute(string id, int level = -1)
    {
        // The default of -1 selects the player's current capped level for this card.
        level = level == -1 ? this.GetCardLevel(id) : level;
        CardDefinition definition = CardDefinitions.GetDefinitionForCardId(id);
        // The value grows linearly with level, and level 1 gives the base alone. For example, base
        // 10 with addition 2 at level 4 gives 10 + 2 * 3 = 16.
        return definition.PrimaryAttributeBase + definition.PrimaryAttributeAddition * (level - 1);
    }

    ///! Secondary attribute of the card at this level.
    public float CalculateCardSecondaryAttribute(string id, int level = -1)
    {
        level = level == -1 ? this.GetCardLevel(id) : level;
        CardDefinition definition = CardDefinitions.GetDefinitionForCardId(id);
        // Uses the same linear formula as the primary attribute, with the secondary base and
        // addition.
        return definition.SecondaryAttributeBase + definition.SecondaryAttributeAddition * (level - 1);
    }

    //! Using both coins and gems, will give you the coins and gems required to perform a coin action if this can be payed with coins and gems.
    public bool GetCombinedCostForCoinCost(int cost, out int coinsCost, out int gemsCost)
    {
        var balance = this.Wallet.GetBalanceForCurrency(Wallet.Currency.COINS);

        // When coins alone cover the cost, no gems are needed and this always returns true.
        if (cost <= balance)
        {
            gemsCost = 0;
            coinsCost = cost;
            return true;
        }

        // Otherwise the whole coin balance is spent and the shortfall is paid in gems.
        var remainingCost = cost - balance;
        // A shortfall smaller than one gem's worth still costs 1 gem, and larger shortfalls use
        // integer division. For example, with CoinsPerGem 100, a shortfall of 40 costs 1 gem and a
        // shortfall of 250 costs 2.
        var gems = remainingCost < this.ConfigurationData.CoinsPerGem ? 1 : remainingCost / this.ConfigurationData.CoinsPerGem;

        coinsCost = balance;
        gemsCost = gems;

        // Both out values are set even when this returns false, so callers can still read the
        // combined price.
        return this.Wallet.CanAfford(Wallet.Currency.GEMS, gemsCost);
    }

    //! Update slot unlocks based on the JSON array from response
    public void UpdateSlotUnlocks(JSONObject response)
    {
        // Without a keys array, the existing unlocks are kept untouched.
        if (!response.ContainsKey("keys"))
        {
            return;
        }

        // All unlocks are cleared before the rebuild, so pairs left out of the response no longer
        // count.
        this.CardSlotManager.ClearAllUnlocks();
        // Groups friend ids by card so that SetUnlocks is called once per card with its full list.
        // A repeated card and friend pair is added twice.
        Dictionary<string, List<string>> cardSlotFriendIds = new Dictionary<string, List<string>>();
        JSONArray keys = response.GetArray("keys");

        foreach (var keyJson in keys)
        {
            var keyDetails = keyJson.Obj;
            string cardId = keyDetails.GetString("cardId");
            string friendId = keyDetails.GetString("friendId");

            if (!cardSlotFriendIds.ContainsKey(cardId))
            {
                cardSlotFriendIds[cardId] = new List<string>();
            }
            cardSlotFriendIds[cardId].Add(friendId);
        }

        foreach (var keyValuePair in cardSlotFriendIds)
        {
            this.CardSlotManager.SetUnlocks(keyValuePair.Key, keyValuePair.Value);
        }
    }

    //! Reset gamestate
    public void Reset()
    {
        // Only weekly missions and the equipped card are reset. Currencies, cards and the other
        // containers keep their data.
        this.CurrentWeeklyMissions.Reset();
        this.EquippedCard = string.Empty;
    }

    //! Consume data fetch response to the game state and save it.
    protected void LoadMiscData(JSONObject response)
    {
        string smallDragName = "smallDrag";
        string mediumDragName = "mediumDrag";
        string bigDragName = "bigDrag";

        // Without gameState, the wallet, hearts, best score and classic-mode flag all keep their
        // current values.
        if (!response.ContainsKey("gameState"))
        {
            return;
        }

        JSONObject gameState = response.GetObject("gameState");

        // Currency amounts are stored under the Wallet.Currency enum names.
        int gems = (int)gameState.GetNumber(Wallet.Currency.GEMS.ToString());
        int coins = (int)gameState.GetNumber(Wallet.Currency.COINS.ToString());

        this.Wallet.SetBalanceForCurrency(Wallet.Currency.GEMS, gems);
        this.Wallet.SetBalanceForCurrency(Wallet.Currency.COINS, coins);

        int hearts = (int)gameState.GetNumber("hearts");
        // The drag counts default to 0 when missing, while gems, coins, hearts and heartTime are
        // read unconditionally.
        int smallDrag = gameState.ContainsKey(smallDragName) ? (int)gameState.GetNumber(smallDragName) : 0;
        int mediumDrag = gameState.ContainsKey(mediumDragName) ? (int)gameState.GetNumber(mediumDragName) : 0;
        int bigDrag = gameState.ContainsKey(bigDragName) ? (int)gameState.GetNumber(bigDragName) : 0;

        string timeString = gameState.GetString("heartTime");

        this.GameTickets.SetData(timeString, hearts, smallDrag, mediumDrag, bigDrag);

        // The regeneration time and capacity come from configuration, not from the response, and
        // are applied after SetData.
        this.GameTickets.RegenerationTimeInSeconds = this.ConfigurationData.HeartsRegenerationTime;
        this.GameTickets.MaximumRegeneratingCapacity = this.ConfigurationData.MaxHeartsRegenerated;

        // BestScore keeps its previous value when score is missing.
        if (gameState.ContainsKey("score"))
        {
            this.BestScore = (int)gameState.GetNumber("score");
        }

        if (gameState.ContainsKey("unlockedClassicMode"))
        {
            this.unlockedClassicMode = gameState.GetBoolean("unlockedClassicMode");
        }
        else
        {
            // A missing flag counts as unlocked.
            this.unlockedClassicMode = true;
        }
    }

    //! Load cards from response received from the server.
    protected void LoadOwnedCards(JSONObject response)
    {
        // Update owned cards
        if (response.ContainsKey("cards"))
        {
            // Existing counts are cleared first, so cards not in the array lose their counts. This
            // only happens when the cards key exists.
            this.OwnedCards.ClearOwnedCardsAndCardCounts();
            JSONArray cards = response.GetArray("cards");
            foreach (JSONValue card in cards)
            {
                JSONObject cardDetails = card.Obj;
                string id = cardDetails.GetString("id");
                int level = (int)cardDetails.GetNumber("level");
                int amount = (int)cardDetails.GetNumber("amount");
                bool unlockedCardSlot = cardDetails.GetBoolean("unlocked");

                // Each card entry also says whether that card's slot is open.
                this.CardSlotManager.SetEntryOpened(id, unlockedCardSlot);

                // Upgrade progress is only written when the entry includes it.
                if (cardDetails.ContainsKey("upgradeProgress"))
                {
                    this.OwnedCards.SetCardUpgradePoints(id, (int)cardDetails.GetNumber("upgradeProgress"));
                }

                this.OwnedCards.SetCardInfo(id, level, amount);
            }

            this.OwnedCards.GetOwnedHerosCount();
            // Listeners are notified only after every card entry has been applied.
            Singleton<EventController>.Instance.EventOccurred(GameEvent.LoadOwndCards, null);
        }
    }

    //! Load cards from response received from the server.
    protected void LoadOwnedCustomization(JSONObject response)
    {
        if (response.ContainsKey("customizationItems"))
        {
            JSONObject customizationItems = response.GetObject("customizationItems");

            // The new set replaces the old one. Only the keys of the customizationItems object are
            // stored, and their values are ignored.
            this.OwnedCustomizationItems = new HashSet<string>();

            foreach (var entry in customizationItems)
            {
                this.OwnedCustomizationItems.Add(entry.Key);
            }
        }
    }

    //! Load the customization items of the rival from the server.
    protected void LoadRivalCustomization(JSONObject response)
    {
        if (response.ContainsKey(string.Empty))
        {
            JSONArray rivalItemJSONArray = response.GetArray(string.Empty);
            this.RivalCustomizationitems = new HashSet<string>();

            foreach (JSONValue item in rivalItemJSONArray)
            {
                string itemID = item.Str;

                if (!this.RivalCustomizationitems.Contains(itemID))
                {
                    this.RivalCustomizationitems.Add(itemID);
                }
            }
        }
    }

    //! Load the owned consumables from the response
    protected void LoadOwnedConsumables(JSONObject response)
    {
        if (response.ContainsKey("ownedConsumables"))
        {
            JSONArray consumables = response.GetArray("ownedConsumables");
            foreach (var consumableJson in consumables)
            {
                var consumable = consumableJson.Obj;
                int amount = (int)consumable.GetNumber("amount");
                string type = consumable.GetString("consumableId");
                bool success;
                ResourceType enumType = UtilityFunctions.StringToEnum(type, out success, ResourceType.Invalid, true);
                // An entry whose consumableId does not convert to a ResourceType is logged and
                // skipped.
                if (!success)
                {
                    Logger.Error("Received resource of unknown type: " + type);
                    continue;
                }

                // Only consumables listed in the response are updated, and all others keep their
                // counts.
                this.Consumables.SetConsumableCountFromResource(enumType, amount);
            }
        }
    }

    //! Load achievements done by the player.
    protected void LoadAchievementsProgress(JSONObject response)
    {
        if (response.ContainsKey("achievements"))
        {
            JSONArray achievementsSaved = response.GetArray("achievements");

            foreach (var achievementEntry in achievementsSaved)
            {
                JSONObject entry = achievementEntry.Obj;

                int progress = (int)entry.GetNumber("progress");
                string name = entry.GetString("achievement_name");
                bool claimed = entry.GetBoolean("claimed");

                bool success = false;
                AchievementType type = UtilityFunctions.StringToEnum(name, out success, AchievementType.AchievementMoneyFlies, true);

                // A failed conversion is logged and the entry is skipped, so the fallback enum
                // value is never applied.
                if (!success)
                {
                    Logger.Error("Error converting " + name + " to achievement enum");
                    continue;
                }

                Achievement achievement = this.AchievementsManager.GetAchievement(type);

                // A type the manager has no achievement for is skipped without logging.
                if (achievement == null)
                {
                    continue;
                }

                achievement.SetProgressData(progress, claimed);
            }
        }

        // Runs even when the response has no achievements array.
        this.AchievementsManager.InitializeAchievements();
    }

    //! Load the state of the weekly missions of the player.
    protected void LoadWeeklyMissionData(JSONObject response)
    {
        if (response.ContainsKey("missionStatus"))
        {
            JSONObject missionStatusJSON = response.GetObject("missionStatus");

            if (missionStatusJSON.ContainsKey("currentMissions"))
            {
                JSONArray missionsJSON = missionStatusJSON.GetArray("currentMissions");

                int currentMissionIndex = (int)missionStatusJSON.GetNumber("missionIndex");
                int unlockMissionIndex = (int)missionStatusJSON.GetNumber("missionLockIndex");
                int nextUnlockMissionIndex = (int)missionStatusJSON.GetNumber("missionLastLockIndex");
                int scoreNeed = (int)missionStatusJSON.GetNumber("missionUnlockValue");
                int packStartIndex = (int)missionStatusJSON.GetNumber("packStartIndex");
                int missionCount = 0;

                foreach (JSONObject missionJSON in missionsJSON.Select(defEntry => defEntry.Obj))
                {
                    int count = (int)missionJSON.GetNumber("amount");
                    // The event is optional and stays null when missing.
                    string eventType = missionJSON.ContainsKey("event") ? missionJSON.GetString("event") : null;
                    string missionId = missionJSON.GetString("localizationId");

                    string logic = missionJSON.GetString("logic");
                    bool isBonus = missionJSON.GetBoolean("isBonus");
                    int difficulty = (int)missionJSON.GetNumber("difficulty");
                    // Missions are numbered consecutively from packStartIndex. For example, with
                    // packStartIndex 10 the third mission gets index 12.
                    int missionIndex = missionCount + packStartIndex;

                    // The mission id is the localization id with the index appended, so missions
                    // that share a localization id still get distinct ids.
                    this.CurrentWeeklyMissions.CreateMission(logic, missionId + missionIndex, missionId, missionIndex, difficulty, isBonus, count, eventType);

                    missionCount++;
                }

                JSONArray buffsJSON = missionStatusJSON.GetArray("buffs");
                int bonusMissionCount = (int)missionStatusJSON.GetNumber("consecutiveBonusMissions");

                // A missing deadline clears BonusMissionEndTime, while a deadline that fails to
                // parse leaves the previous value in place.
                if (missionStatusJSON.ContainsKey("bonusDeadline"))
                {
                    string timeString = missionStatusJSON.GetString("bonusDeadline");
                    DateTime bonusEnd;

                    if (DateTime.TryParse(timeString, out bonusEnd))
                    {
                        this.CurrentWeeklyMissions.BonusMissionEndTime = bonusEnd;
                    }
                }
                else
                {
                    this.CurrentWeeklyMissions.BonusMissionEndTime = null;
                }

                // Only the length of the buffs array is checked: any entry at all turns the reward
                // buff on.
                this.CurrentWeeklyMissions.SetRewardBuffStatus(buffsJSON.Length > 0);
                this.CurrentWeeklyMissions.SetFinishedBonusMissionCount(bonusMissionCount);
                this.CurrentWeeklyMissions.SetProgress(currentMissionIndex);
                this.CurrentWeeklyMissions.SetNextLockMissionIndex(unlockMissionIndex);
                this.CurrentWeeklyMissions.SetNextNextLockMissionIndex(nextUnlockMissionIndex);
                this.CurrentWeeklyMissions.SetUnlockScoreNeed(scoreNeed);
            }

            // Runs whenever missionStatus exists, even without currentMissions.
            this.CurrentWeeklyMissions.Initialize();
        }
    }

    //! Get a value that can be used to keep track of the state of the player and the server simultaneously.
    public int SerializeMissionData()
    {
        // Adds one when the current mission is completed. Index 4 gives 5 if that mission is
        // completed, and 4 otherwise.
        return this.CurrentWeeklyMissions.CurrentActiveMissionIndex + (this.CurrentWeeklyMissions.IsCurrentMissionCompleted ? 1 : 0);
    }

    //! Create new empty game base values.
    protected void InitializeNewState()
    {
        // Configuration is created first because the ticket storage reads HeartsRegenerationTime
        // from it.
        this.ConfigurationData = new GameConfigurationData();
        this.GameTickets = new RegeneratingStorage(this.ConfigurationData.HeartsRegenerationTime, 5, 0);
        this.Consumables = new ConsumablesStorage();
        this.OwnedCards = new CardManager();
        this.OwnedCustomizationItems = new HashSet<string>();

        this.Wallet = new Wallet();
        this.CardSlotManager = new CardSlotManager();
        this.AchievementsManager = new AchievementManager();
        AchievementsManager.CreateAchievements();
        // Each time the completed sequences change, achievement updates are enabled only if
        // TutorialSequenceBuyCards is done.
        Singleton<CustomSequenceManager>.Instance.CompletedSequencesChangedListeners +=
            () => {
                AchievementsManager.EnableAchievementsUpdate =
                    Singleton<CustomSequenceManager>.Instance.IsCustomSequenceDone(typeof(TutorialSequenceBuyCards).ToString());
            };
        this.CurrentWeeklyMissions = new MissionManager();

        // Every defined card starts at level 0 with 0 copies, so level and count lookups have an
        // entry for every card.
        foreach (CardDefinition def in CardDefinitions.CardDefinitionsList)
        {
            this.OwnedCards.SetCardInfo(def.ID, 0, 0);
        }

        this.BestScore = 0;
        this.BestRunningDistance = 0;
        this.EquippedCard = string.Empty;
    }

    private void LoadFirstPurchaseState(JSONObject response)
    {
        if (response.ContainsKey("isFirstPurchase"))
        {
            // The dictionary is replaced only when isFirstPurchase is present. Only PurchaseType
            // names found in that object get entries.
            this.isFirstChargeDict = new Dictionary<string, bool>();
            JSONObject firstChargeDict = response.GetObject("isFirstPurchase");
            foreach (PurchaseType purchaseType in Enum.GetValues(typeof(PurchaseType)))
            {
                if (firstChargeDict.ContainsKey(purchaseType.ToString()))
                {
                    this.isFirstChargeDict.Add(purchaseType.ToString(), firstChargeDict.GetBoolean(purchaseType.ToString()));
                }
            }
        }
    }

    public void SetNeedShowCardMatrix(bool flag)
    {
        this.needShowCardMatrix = flag;
    }

    public bool GetNeedShowCardMatrix()
    {
        return this.needShowCardMatrix;
    }
}

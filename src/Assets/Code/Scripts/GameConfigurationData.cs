/*
 * Settings from one JSON object become typed fields and lookup tables that the game queries by id.
 * LoadDataFromJson must run first; until then the lookups see the field initializers and empty
 * collections. Its load order matters, since LoadClientSettings reads the customizationSets that
 * LoadCustomizations fills. Later responses go through the other Load methods, which touch only
 * their own state and build black market and sale goods from the tables the settings left. Most
 * getters answer a key they do not hold with null, 0 or a fallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

//! The game's configuration as the client sees it: loaded from the "settings" the newSession response carries
//! (what DorreRioConfigManager.GenerateJson() writes), plus the shop, event and sale states later responses bring.
public class GameConfigurationData
{
    //! A purchase the player can make: how much of the thing it gives.
    public class PurchaseData
    {
        /// <summary>
        /// Set from the purchase definition's "amount" after the price data is chosen.
        /// </summary>
        public int amount;
        /// <summary>
        /// Set only by IapPurchaseData's constructor, so it stays false for NonIapPurchaseData.
        /// </summary>
        public bool isIap;
    }

    //! A purchase paid for with real money through the store.
    public class IapPurchaseData : PurchaseData
    {
        /// <summary>
        /// Per-store product ids copied from the matching "iaps" row. An id is null when the row
        /// lacks that field.
        /// </summary>
        public string appleIapId;
        public string googleIapId;
        public string chIapId;
        public string descID;
        /// <summary>
        /// The price text exactly as the iaps row gives it; it is not parsed here.
        /// </summary>
        public string priceString;

        public IapPurchaseData()
        {
            isIap = true;
        }
    }

    //! A purchase paid for with coins or gems.
    public class NonIapPurchaseData : PurchaseData
    {
        /// <summary>
        /// Price in currencyName, taken from the matching "prices" row.
        /// </summary>
        public int purchaseCost;
        /// <summary>
        /// Falls back to COINS through ParseCurrency when the text does not map to a currency.
        /// </summary>
        public Wallet.Currency currencyName;
    }

    //! A customization item: which hero wears it, on which part, and what it costs.
    public class CustomizationItemDefinition
    {
        /// <summary>
        /// The item's "name" in settings. It is also the key of customizationItems and the suffix
        /// of nameID and descriptionID.
        /// </summary>
        public string prefabID;
        /// <summary>
        /// Part slot such as a hat or suit; matched against the category asked for in
        /// GetCustomizationItemsByPart.
        /// </summary>
        public string category;
        /// <summary>
        /// The settings field "user", compared with the hero id in GetCustomizationItemsByPart.
        /// </summary>
        public string heroID;
        public Wallet.Currency currency;
        public int price;
        /// <summary>
        /// Localization ids built from the prefab id: prefab "HatA" gives "CustomizationNameHatA"
        /// and "CustomizationHatA".
        /// </summary>
        public string nameID;
        public string descriptionID;
    }

    //! What something costs.
    public class ResourceCost
    {
        public ResourceType type;
        public int amount;

        public ResourceCost(ResourceType type, int amount)
        {
            this.type = type;
            this.amount = amount;
        }
    }

    //! One reward of an activity (event) claim.
    public class ActivityReward
    {
        /// <summary>
        /// All three values are fixed at construction.
        /// </summary>
        public string ActivityRewardType { get; private set; }
        public string ActivityRewardId { get; private set; }
        public int ActivityRewardAmount { get; private set; }

        public ActivityReward(string type, string id, int amount)
        {
            ActivityRewardType = type;
            ActivityRewardId = id;
            ActivityRewardAmount = amount;
        }
    }

    //! A group of activities (events) with its title and end time.
    public class ActivityGroup
    {
        /// <summary>
        /// Key of activityGroups; a later group with the same id replaces the earlier one.
        /// </summary>
        public int GroupId;
        public string TitleId;
        public string DescriptionId;
        public string Icon;
        public string Stamp;
        /// <summary>
        /// Kept as raw text and not parsed here.
        /// </summary>
        public string RefreshTime;
        public string EndTime;
        /// <summary>
        /// Ids of the group's events, in settings order.
        /// </summary>
        public List<int> EventIds = new List<int>();

        public string ActivityTitle
        {
            // Resolved again on every read rather than stored.
            get { return UtilityFunctions.GetLocalizedStringForIdentifier(TitleId); }
        }
    }

    //! A good of the black market as the server offers it now.
    public class BlackMarketItem
    {
        /// <summary>
        /// The good's "type" from the response. It is matched against customization ids, card ids,
        /// consumables and blackMarketGoods keys to pick Type and the display texts.
        /// </summary>
        public string Id;
        /// <summary>
        /// "customization", "hero" or "consumable", or else the id itself.
        /// </summary>
        public string Type;
        public int Amount;
        public Wallet.Currency CurrencyType;
        public int Price;
        /// <summary>
        /// An int exactly as the response gives it under "hasBought".
        /// </summary>
        public int HasBought;
        public string NameId;
        /// <summary>
        /// Null when no display row was found for the good.
        /// </summary>
        public string DescId;
        /// <summary>
        /// The prefab id for customizations, otherwise the display row's "icon".
        /// </summary>
        public string ItemName;
    }

    //! A good of the sell market (the weekly sale).
    public class onSaleItem
    {
        /// <summary>
        /// The good's "id".
        /// </summary>
        public string itemID;
        /// <summary>
        /// Currency text kept raw, unlike the black market's parsed currency.
        /// </summary>
        public string currency;
        public int price;
        /// <summary>
        /// Set only for goods that come with purchase state under sellMarketData. It stays false
        /// for goods built from the config.
        /// </summary>
        public bool hasBought;
        /// <summary>
        /// Hero name from heroNames, or the raw id when unmapped, or the hero of the last known
        /// part of a set.
        /// </summary>
        public string hero;
        /// <summary>
        /// Maps category to part id for goods whose items name a customization set; null otherwise.
        /// </summary>
        public Dictionary<string, string> customizations;
        /// <summary>
        /// Localization key built from the week and position, with desId adding "Desc".
        /// </summary>
        public string itemName;
        public string desId;
    }

    //! A daily mission: the event to count and how many are needed.
    public class DailyMissionData
    {
        public string eventID;
        public int completionAmount;

        /// <summary>
        /// data must not be null. A missing "event" gives null and a missing "amount" gives 0.
        /// </summary>
        public DailyMissionData(JSONObject data)
        {
            eventID = data.GetString("event");
            completionAmount = (int)data.GetNumber("amount");
        }
    }

    /// <summary>
    /// Names for sale weeks 1 to 3. CreateOnSaleItem clamps the week into this range, so week 5
    /// uses "Third".
    /// </summary>
    private static readonly string[] WeekNames = { "First", "Second", "Third" };

    /// <summary>
    /// These defaults hold only until LoadDataFromJson. After it, a number missing from "config"
    /// reads as 0, not as the default.
    /// </summary>
    public float HeartsRegenerationTime = 3600f;
    public int MaxHeartsRegenerated = 5;
    public int CoinsPerGem = 200;
    public float DiamondScoreMultiplier = 1f;
    public float DistanceScoreMultiplier = 10f;
    /// <summary>
    /// One coin per 150 diamonds until the config replaces it.
    /// </summary>
    public float DiamondsToCoinsRatio = 1f / 150f;
    public int GiftRequestTimeoutMinutes = 1440;
    public float PandaAirDashTime = 0.2f;
    public float ShadowFiendMagnification = 1f;
    public int NumberOfCardLevelsRequiredWhenUsedInEvolve = 5;

    /// <summary>
    /// Distinct categories in the order the customization rows first show them.
    /// </summary>
    public List<string> customizationItemCategories = new List<string>();
    /// <summary>
    /// For each key of the client "customSkills" object, the part sets of the named customization
    /// sets that exist.
    /// </summary>
    public Dictionary<string, List<HashSet<string>>> CustomeAndSkills = new Dictionary<string, List<HashSet<string>>>();
    /// <summary>
    /// Part sets of every non-empty customization set whose parts are all known items priced in
    /// gems.
    /// </summary>
    public List<HashSet<string>> GemSuit = new List<HashSet<string>>();
    /// <summary>
    /// Hero key to the card ids listed for it under the client "heroCannotEquipCards".
    /// </summary>
    public Dictionary<string, List<string>> HeroCannotEquipedCards = new Dictionary<string, List<string>>();

    //! Black market state
    public int RefreshTimes;
    /// <summary>
    /// Filled from blackMarketData on each LoadBlackMarketItems call that carries it.
    /// </summary>
    public int RefreshCost;
    /// <summary>
    /// Becomes DateTime.MinValue when the response text does not parse, since TryParse writes the
    /// default on failure.
    /// </summary>
    public DateTime NextRefreshTime;

    //! Week of the sell market; the sale button shows for the first weeks only.
    public int saleMarketTime = int.MaxValue;

    /// <summary>
    /// Row i-1 holds the costs of going up from level i, one number per rarity key. Its length is
    /// the number of level-ups.
    /// </summary>
    private List<JSONObject> cardUpgradeCosts = new List<JSONObject>();
    /// <summary>
    /// Keyed by the card type's letter from CardDefinitions, as the settings "type" field gives it.
    /// </summary>
    private Dictionary<string, int> cardTypeUpgradeValues = new Dictionary<string, int>();
    /// <summary>
    /// Holds only purchases whose name parses as a PurchaseType and that have an iaps or prices
    /// row.
    /// </summary>
    private Dictionary<PurchaseType, PurchaseData> purchases = new Dictionary<PurchaseType, PurchaseData>();
    /// <summary>
    /// Purchases whose definition type is "coins", in settings order.
    /// </summary>
    private List<PurchaseType> coinPurchases = new List<PurchaseType>();
    private Dictionary<string, CustomizationItemDefinition> customizationItems = new Dictionary<string, CustomizationItemDefinition>();
    /// <summary>
    /// Set id to part ids in settings order. Parts are kept even when customizationItems lacks
    /// them.
    /// </summary>
    private Dictionary<string, List<string>> customizationSets = new Dictionary<string, List<string>>();
    /// <summary>
    /// Keyed by the reward row's "name".
    /// </summary>
    private Dictionary<string, Reward> rewards = new Dictionary<string, Reward>();
    /// <summary>
    /// Row order gives the sequence that GetBonusMissionReward indexes.
    /// </summary>
    private List<ResourceType> bonusMissionRewards = new List<ResourceType>();
    /// <summary>
    /// Position n holds the cost of revive n; GetCostForRevive clamps into it.
    /// </summary>
    private List<ResourceCost> reviveCosts = new List<ResourceCost>();
    private Dictionary<string, string> missionIcons = new Dictionary<string, string>();
    private Dictionary<string, string> walletIcons = new Dictionary<string, string>();
    private Dictionary<string, string> heroNames = new Dictionary<string, string>();
    private Dictionary<int, ActivityGroup> activityGroups = new Dictionary<int, ActivityGroup>();
    /// <summary>
    /// Display rows of the config's black market, keyed by "type". The "gemSuits" and "coinSuits"
    /// rows serve all customization goods.
    /// </summary>
    private Dictionary<string, JSONObject> blackMarketGoods = new Dictionary<string, JSONObject>();
    /// <summary>
    /// Purchase ids marked consumable. Black market goods with these ids get Type "consumable".
    /// </summary>
    private HashSet<string> consumablePurchases = new HashSet<string>();
    private List<BlackMarketItem> blackMarketItems = new List<BlackMarketItem>();
    /// <summary>
    /// Sale goods of every week from the config. They are filtered by week when a response carries
    /// sellMarketInfo.
    /// </summary>
    private List<JSONObject> sellMarketGoods = new List<JSONObject>();
    private List<onSaleItem> onSaleItems = new List<onSaleItem>();
    /// <summary>
    /// Latest raw JSON per event id from any of the event loaders. A later load for the same id
    /// replaces the entry; nothing here clears it.
    /// </summary>
    private Dictionary<int, JSONObject> eventProgress = new Dictionary<int, JSONObject>();
    private List<string> notices = new List<string>();

    //! Sign in (daily check in) state
    private int signinChainCount = 1;
    /// <summary>
    /// Set by LoadSigninProgress, and by LoadTodaySignin on a successful claim.
    /// </summary>
    private bool signedToday;

    //! Month card state
    private bool haveMonthCard;
    private bool monthCardClaimedToday;
    private int monthCardLeftDays;

    /// <summary>
    /// A null settings leaves everything as it was. Each collection is cleared before it is
    /// refilled, so a second call replaces the first rather than merging. Duplicate keys within one
    /// call keep the last row.
    /// </summary>
    public void LoadDataFromJson(JSONObject settings)
    {
        if (settings == null)
        {
            return;
        }

        // Every config value goes through GetNumber, so a missing key sets the field to 0.
        JSONObject config = settings.GetObject("config");
        HeartsRegenerationTime = (float)config.GetNumber("heartRegenerationTimeInSeconds");
        MaxHeartsRegenerated = (int)config.GetNumber("maxHeartsGenerated");
        CoinsPerGem = (int)config.GetNumber("coinsPerGem");
        DiamondScoreMultiplier = (float)config.GetNumber("diamondScoreMultiplier");
        DistanceScoreMultiplier = (float)config.GetNumber("distanceScoreMultiplier");
        // diamondsPerCoin 150 gives 1/150, about 0.00667. A missing or zero value gives positive
        // infinity.
        DiamondsToCoinsRatio = (float)(1.0 / config.GetNumber("diamondsPerCoin"));
        GiftRequestTimeoutMinutes = (int)config.GetNumber("giftRequestTimeoutMinutes");
        PandaAirDashTime = (float)config.GetNumber("pandaAirDashTime");
        ShadowFiendMagnification = (float)config.GetNumber("shadowfriendMultiplier");
        NumberOfCardLevelsRequiredWhenUsedInEvolve = (int)config.GetNumber("cardsRequiredForEvolve");

        cardUpgradeCosts.Clear();
        // Row order sets the level: the first row holds the costs from level 1.
        foreach (JSONValue row in settings.GetArray("cardUpgrades"))
        {
            cardUpgradeCosts.Add(row.Obj);
        }

        cardTypeUpgradeValues.Clear();
        foreach (JSONValue row in settings.GetArray("cardTypeUpgradeValues"))
        {
            // A later row with the same type overwrites an earlier one.
            cardTypeUpgradeValues[row.Obj.GetString("type")] = (int)row.Obj.GetNumber("value");
        }

        LoadPurchases(settings);
        // LoadCustomizations must precede LoadClientSettings, which looks up customizationSets to
        // build CustomeAndSkills.
        LoadCustomizations(settings);
        LoadClientSettings(settings.GetObject("client"), settings);

        rewards.Clear();
        foreach (JSONValue row in settings.GetArray("rewards"))
        {
            JSONObject reward = row.Obj;
            List<string> ids = new List<string>();
            // rewardId may list several ids separated by commas, so "a,b" gives two. An empty or
            // missing rewardId gives none.
            string rewardId = reward.GetString("rewardId");
            if (!string.IsNullOrEmpty(rewardId))
            {
                ids.AddRange(rewardId.Split(','));
            }
            // A later row with the same name replaces an earlier one. "cards" is special-cased by
            // ParseResourceType.
            rewards[reward.GetString("name")] = new Reward(ParseResourceType(reward.GetString("rewardType")), (int)reward.GetNumber("rewardAmount"), ids);
        }

        bonusMissionRewards.Clear();
        // Only the row types are kept, in order.
        foreach (JSONValue row in settings.GetObject("missionRewards").GetArray("bonus"))
        {
            bonusMissionRewards.Add(ParseResourceType(row.Obj.GetString("type")));
        }

        activityGroups.Clear();
        foreach (JSONValue row in settings.GetArray("eventGroups"))
        {
            JSONObject group = row.Obj;
            ActivityGroup activityGroup = new ActivityGroup();
            activityGroup.GroupId = (int)group.GetNumber("group");
            activityGroup.TitleId = group.GetString("t_localizationId");
            activityGroup.DescriptionId = group.GetString("d_localizationId");
            activityGroup.Icon = group.GetString("icon");
            activityGroup.Stamp = group.GetString("stamp");
            activityGroup.RefreshTime = group.GetString("refreshTime");
            // EndTime becomes empty rather than null when missing, while the other strings stay
            // null.
            activityGroup.EndTime = group.GetString("endTime") ?? string.Empty;
            foreach (JSONValue e in group.GetArray("events"))
            {
                activityGroup.EventIds.Add((int)e.Obj.GetNumber("id"));
            }
            // A later group with the same id replaces the earlier one.
            activityGroups[activityGroup.GroupId] = activityGroup;
        }

        blackMarketGoods.Clear();
        foreach (JSONValue row in settings.GetObject("blackMarket").GetArray("items"))
        {
            // Keyed by type; "gemSuits" and "coinSuits" are looked up by LoadBlackMarketItems for
            // customization goods.
            blackMarketGoods[row.Obj.GetString("type")] = row.Obj;
        }

        sellMarketGoods.Clear();
        foreach (JSONValue row in settings.GetObject("sellMarket").GetArray("sellMarketItems"))
        {
            sellMarketGoods.Add(row.Obj);
        }
    }

    /// <summary>
    /// A purchase is kept only if its name parses as a PurchaseType and a matching "iaps" or
    /// "prices" row exists. An iaps row wins over a prices row of the same name, so a name with
    /// both becomes IapPurchaseData.
    /// </summary>
    private void LoadPurchases(JSONObject settings)
    {
        // Lookups by name; a repeated name keeps its last row.
        Dictionary<string, JSONObject> prices = new Dictionary<string, JSONObject>();
        foreach (JSONValue row in settings.GetArray("prices"))
        {
            prices[row.Obj.GetString("name")] = row.Obj;
        }
        Dictionary<string, JSONObject> iaps = new Dictionary<string, JSONObject>();
        foreach (JSONValue row in settings.GetArray("iaps"))
        {
            iaps[row.Obj.GetString("name")] = row.Obj;
        }

        purchases.Clear();
        coinPurchases.Clear();
        foreach (JSONValue row in settings.GetArray("purchaseDefs"))
        {
            JSONObject def = row.Obj;
            string name = def.GetString("name");
            PurchaseType type;
            // Enum.TryParse here is case-sensitive, so the name must match the enum member's
            // spelling exactly.
            if (!Enum.TryParse(name, out type))
            {
                // a purchase only the server knows
                continue;
            }

            PurchaseData data;
            // The iaps check comes first, which decides the subtype when both rows exist.
            if (iaps.ContainsKey(name))
            {
                JSONObject iap = iaps[name];
                IapPurchaseData iapData = new IapPurchaseData();
                iapData.appleIapId = iap.GetString("apple");
                iapData.googleIapId = iap.GetString("google");
                iapData.chIapId = iap.GetString("ch");
                iapData.descID = iap.GetString("desc");
                iapData.priceString = iap.GetString("price");
                data = iapData;
            }
            else if (prices.ContainsKey(name))
            {
                JSONObject price = prices[name];
                NonIapPurchaseData nonIapData = new NonIapPurchaseData();
                nonIapData.purchaseCost = (int)price.GetNumber("price");
                nonIapData.currencyName = ParseCurrency(price.GetString("currency"));
                data = nonIapData;
            }
            else
            {
                continue;
            }
            // Both kinds take their amount from the definition row, not from the price row.
            data.amount = (int)def.GetNumber("amount");
            purchases[type] = data;

            // Coin purchases are also listed separately, in settings order, for GetCoinPurchases.
            if (def.GetString("type") == "coins")
            {
                coinPurchases.Add(type);
            }
        }

        consumablePurchases.Clear();
        foreach (JSONValue row in settings.GetArray("consumables"))
        {
            // Only the "purchaseId" of each row is kept.
            consumablePurchases.Add(row.Obj.GetString("purchaseId"));
        }
    }

    /// <summary>
    /// customizationItems is built first because the set loop checks each part's currency against
    /// it.
    /// </summary>
    private void LoadCustomizations(JSONObject settings)
    {
        customizationItems.Clear();
        customizationItemCategories.Clear();
        foreach (JSONValue row in settings.GetArray("customizations"))
        {
            JSONObject item = row.Obj;
            CustomizationItemDefinition def = new CustomizationItemDefinition();
            def.prefabID = item.GetString("name");
            def.category = item.GetString("category");
            def.heroID = item.GetString("user");
            def.currency = ParseCurrency(item.GetString("currency"));
            def.price = (int)item.GetNumber("price");
            // Both ids are derived from the prefab id rather than read from settings.
            def.nameID = "CustomizationName" + def.prefabID;
            def.descriptionID = "Customization" + def.prefabID;
            customizationItems[def.prefabID] = def;
            // Keeps the categories distinct, in first-seen order.
            if (!customizationItemCategories.Contains(def.category))
            {
                customizationItemCategories.Add(def.category);
            }
        }

        customizationSets.Clear();
        GemSuit.Clear();
        foreach (JSONValue row in settings.GetArray("customizationSets"))
        {
            List<string> parts = new List<string>();
            // A set is a gem suit only if it has a part and every part is a known item priced in
            // gems. Parts A in gems and B in coins give no suit, and so does one unknown part.
            bool allGems = true;
            foreach (JSONValue part in row.Obj.GetArray("parts"))
            {
                parts.Add(part.Str);
                if (!customizationItems.ContainsKey(part.Str) || customizationItems[part.Str].currency != Wallet.Currency.GEMS)
                {
                    allGems = false;
                }
            }
            // Sets are stored whether or not their parts exist.
            customizationSets[row.Obj.GetString("id")] = parts;
            if (allGems && parts.Count > 0)
            {
                GemSuit.Add(new HashSet<string>(parts));
            }
        }
    }

    /// <summary>
    /// Builds its own price lookup from the settings "prices", the same way LoadPurchases does.
    /// </summary>
    private void LoadClientSettings(JSONObject client, JSONObject settings)
    {
        Dictionary<string, JSONObject> prices = new Dictionary<string, JSONObject>();
        foreach (JSONValue row in settings.GetArray("prices"))
        {
            prices[row.Obj.GetString("name")] = row.Obj;
        }
        reviveCosts.Clear();
        // Each key names a prices row, and keys without a row are skipped, so the list can be
        // shorter than the client array. The remaining order sets what each revive costs.
        foreach (JSONValue key in client.GetArray("reviveCosts"))
        {
            if (prices.ContainsKey(key.Str))
            {
                // The price row's currency is read here as a ResourceType, not a Wallet.Currency.
                reviveCosts.Add(new ResourceCost(ParseResourceType(prices[key.Str].GetString("currency")), (int)prices[key.Str].GetNumber("price")));
            }
        }

        // Each map is replaced outright; a missing object yields an empty map through
        // ReadStringMap.
        missionIcons = ReadStringMap(client.GetObject("missionIcons"));
        walletIcons = ReadStringMap(client.GetObject("walletIcons"));
        heroNames = ReadStringMap(client.GetObject("heroNames"));

        HeroCannotEquipedCards.Clear();
        foreach (KeyValuePair<string, JSONValue> pair in client.GetObject("heroCannotEquipCards"))
        {
            List<string> cards = new List<string>();
            // Each value is read as an array of card ids.
            foreach (JSONValue card in pair.Value.Array)
            {
                cards.Add(card.Str);
            }
            HeroCannotEquipedCards[pair.Key] = cards;
        }

        CustomeAndSkills.Clear();
        foreach (KeyValuePair<string, JSONValue> pair in client.GetObject("customSkills"))
        {
            List<HashSet<string>> skillSets = new List<HashSet<string>>();
            foreach (JSONValue setName in pair.Value.Array)
            {
                // Set names missing from customizationSets are skipped, so a key can map to an
                // empty list.
                if (customizationSets.ContainsKey(setName.Str))
                {
                    skillSets.Add(new HashSet<string>(customizationSets[setName.Str]));
                }
            }
            CustomeAndSkills[pair.Key] = skillSets;
        }
    }

    /// <summary>
    /// A null object gives an empty map, and later duplicate keys cannot occur since the source is
    /// already a map.
    /// </summary>
    private static Dictionary<string, string> ReadStringMap(JSONObject json)
    {
        Dictionary<string, string> map = new Dictionary<string, string>();
        if (json != null)
        {
            foreach (KeyValuePair<string, JSONValue> pair in json)
            {
                map[pair.Key] = pair.Value.Str;
            }
        }
        return map;
    }

    private static Wallet.Currency ParseCurrency(string currency)
    {
        // COINS is the fallback value handed to StringToEnum.
        return UtilityFunctions.StringToEnum(currency, Wallet.Currency.COINS, false);
    }

    private static ResourceType ParseResourceType(string type)
    {
        // "cards" is matched before StringToEnum, which gets COINS as its fallback.
        if (type == "cards")
        {
            return ResourceType.cards;
        }
        return UtilityFunctions.StringToEnum(type, ResourceType.COINS, false);
    }

    #region purchases
    public PurchaseData GetPurchaseDataForType(PurchaseType type)
    {
        // Null for a type that had no price row or was absent from the settings. Callers read
        // price fields through the IapPurchaseData or NonIapPurchaseData subtype.
        return purchases.ContainsKey(type) ? purchases[type] : null;
    }

    public List<PurchaseType> GetCoinPurchases()
    {
        // Returns a copy, so callers can change it without altering the loaded list.
        return new List<PurchaseType>(coinPurchases);
    }

    public string GetIconNameForWalletCurrency(Wallet.Currency currency)
    {
        // The map is keyed by the currency's enum name.
        return walletIcons.ContainsKey(currency.ToString()) ? walletIcons[currency.ToString()] : null;
    }
    #endregion

    #region cards
    //! How many cards (or upgrade points for evolved cards) a card of this type needs to go up from the given level.
    public int GetUpgradeCostForCard(int level, CardDefinition.CardType type)
    {
        // Levels run from 1 to the row count. With 10 rows, level 10 reads row index 9, while
        // level 0 or 11 returns 0.
        if (level < 1 || level > cardUpgradeCosts.Count)
        {
            return 0;
        }
        JSONObject costs = cardUpgradeCosts[level - 1];
        switch (type)
        {
            case CardDefinition.CardType.Rare:
                return (int)costs.GetNumber("rare");
            case CardDefinition.CardType.Epic:
                return (int)costs.GetNumber("epic");
            case CardDefinition.CardType.Legendary:
                return (int)costs.GetNumber("legendary");
            case CardDefinition.CardType.Ultimate:
                return (int)costs.GetNumber("ultimate");
            case CardDefinition.CardType.FireHero:
                return (int)costs.GetNumber("exclusive");
            // Any type not listed above reads the "common" column.
            default:
                return (int)costs.GetNumber("common");
        }
    }

    //! How many times a card can level up.
    public int GetAvailableCardUpgradeLevelUpCount()
    {
        return cardUpgradeCosts.Count;
    }

    //! Upgrade points a sacrificed card of this type gives.
    public int GetSacrificeValueForUpgradeForCardType(CardDefinition.CardType type)
    {
        string letter = CardDefinitions.GetLetterForCardType(type);
        // 0 when the settings gave no value for the type's letter.
        return cardTypeUpgradeValues.ContainsKey(letter) ? cardTypeUpgradeValues[letter] : 0;
    }

    //! Level each card required for an evolve must have.
    public int GetNumberOfCardLevelsRequiredWhenUsedInEvolve()
    {
        return NumberOfCardLevelsRequiredWhenUsedInEvolve;
    }
    #endregion

    #region customizations
    public CustomizationItemDefinition GetCustomizationItemDefinition(string id)
    {
        // A null or unknown id gives null.
        return id != null && customizationItems.ContainsKey(id) ? customizationItems[id] : null;
    }

    public Dictionary<string, CustomizationItemDefinition> GetCustomizationItemIdentifiers()
    {
        // Returns the loaded dictionary itself, so a caller's changes alter the stored items.
        return customizationItems;
    }

    //! Items a hero can wear on a part (category).
    public List<string> GetCustomizationItemsByPart(string heroId, string category)
    {
        // Matches both hero and category, in dictionary enumeration order.
        List<string> items = new List<string>();
        foreach (KeyValuePair<string, CustomizationItemDefinition> pair in customizationItems)
        {
            if (pair.Value.heroID == heroId && pair.Value.category == category)
            {
                items.Add(pair.Key);
            }
        }
        return items;
    }
    #endregion

    #region missions, rewards and revives
    public ResourceCost GetCostForRevive(int resurrectCount)
    {
        if (reviveCosts.Count == 0)
        {
            // Without configured revive costs, every revive costs 0 gems.
            return new ResourceCost(ResourceType.GEMS, 0);
        }
        // Counts past the end reuse the last cost and negatives use the first. With three costs,
        // resurrectCount 5 gives the third.
        return reviveCosts[Mathf.Clamp(resurrectCount, 0, reviveCosts.Count - 1)];
    }

    //! What the next bonus mission gives, by how many bonus missions were done in a row.
    public ResourceType GetBonusMissionReward(int bonusMissionCount)
    {
        if (bonusMissionRewards.Count == 0)
        {
            // With no configured rewards, GEMS is the reward.
            return ResourceType.GEMS;
        }
        // Clamped like revives: counts past the end keep giving the last reward.
        return bonusMissionRewards[Mathf.Clamp(bonusMissionCount, 0, bonusMissionRewards.Count - 1)];
    }

    public string GetIconNameForMissionEvent(string missionEvent)
    {
        // A null or unknown event gives null.
        return missionEvent != null && missionIcons.ContainsKey(missionEvent) ? missionIcons[missionEvent] : null;
    }

    public Reward GetRewardDef(string id)
    {
        return rewards.ContainsKey(id) ? rewards[id] : null;
    }
    #endregion

    #region events
    public ActivityGroup GetActivityGroupByGroupId(int groupId)
    {
        return activityGroups.ContainsKey(groupId) ? activityGroups[groupId] : null;
    }

    //! Progress of the events, from the opevent/get response.
    public bool LoadEventProgress(JSONObject json)
    {
        // Returns false and changes nothing when "events" is missing. Otherwise each event
        // replaces any stored JSON for the same eventId, and events absent from the response stay.
        if (json == null || !json.ContainsKey("events"))
        {
            return false;
        }
        foreach (JSONValue e in json.GetArray("events"))
        {
            eventProgress[(int)e.Obj.GetNumber("eventId")] = e.Obj;
        }
        return true;
    }

    public void LoadFirstChargeProgress(JSONObject json)
    {
        if (json != null)
        {
            // The whole object is stored under its own eventId alongside the other events.
            eventProgress[(int)json.GetNumber("eventId")] = json;
        }
    }

    //! Daily check in state, from the opevent/getcheckin response.
    public bool LoadSigninProgress(JSONObject json)
    {
        if (json == null || !json.ContainsKey("chainCount"))
        {
            return false;
        }
        // Both values come from the response; a missing todayChecked reads as false.
        signinChainCount = (int)json.GetNumber("chainCount");
        signedToday = json.GetBoolean("todayChecked");
        return true;
    }

    //! The check in event as a claim left it.
    public void LoadTodaySignin(JSONObject opEvent)
    {
        // The event is stored first. Sign-in state changes only when the claim succeeded, and the
        // event's progress then becomes the chain count.
        eventProgress[(int)opEvent.GetNumber("eventId")] = opEvent;
        if (opEvent.GetBoolean("claimed"))
        {
            signedToday = true;
            signinChainCount = (int)opEvent.GetNumber("progress");
        }
    }

    public bool IsSigned()
    {
        return signedToday;
    }

    //! Month card state, from the opevent/getmonthcard response.
    public bool LoadMonthCardProgress(JSONObject json)
    {
        if (json == null)
        {
            return false;
        }
        // Fields missing from the response read as false or 0, and the call still returns true.
        haveMonthCard = json.GetBoolean("haveMonthCard");
        monthCardClaimedToday = json.GetBoolean("todayClaimed");
        monthCardLeftDays = (int)json.GetNumber("leftDays");
        return true;
    }

    public void LoadNotices(JSONArray announcements)
    {
        // The list is replaced wholesale. Non-string entries are kept as their JSON text.
        notices.Clear();
        foreach (JSONValue notice in announcements)
        {
            notices.Add(notice.Type == JSONValueType.String ? notice.Str : notice.ToString());
        }
    }
    #endregion

    #region black market
    public void LoadBlackMarketItems(JSONObject json)
    {
        // A response without blackMarketData changes nothing, keeping the previous items and
        // refresh state.
        if (json == null || !json.ContainsKey("blackMarketData"))
        {
            return;
        }
        JSONObject data = json.GetObject("blackMarketData");
        RefreshTimes = (int)data.GetNumber("todayRemainTimes");
        RefreshCost = (int)data.GetNumber("nextRefreshCost");
        DateTime.TryParse(data.GetString("nextRefreshTime"), out NextRefreshTime);

        // A new list rather than a cleared one, so a list returned earlier by GetBlackMarketItems
        // keeps the old goods.
        blackMarketItems = new List<BlackMarketItem>();
        foreach (JSONValue row in data.GetArray("blackMarketItems"))
        {
            JSONObject good = row.Obj;
            BlackMarketItem item = new BlackMarketItem();
            item.Id = good.GetString("type");
            item.Amount = (int)good.GetNumber("amount");
            item.CurrencyType = ParseCurrency(good.GetString("currency"));
            item.Price = (int)good.GetNumber("price");
            item.HasBought = (int)good.GetNumber("hasBought");

            JSONObject display = null;
            // Customization goods share one display row per currency: "gemSuits" when priced in
            // gems, "coinSuits" otherwise.
            if (customizationItems.ContainsKey(item.Id))
            {
                item.Type = "customization";
                display = blackMarketGoods.ContainsKey(item.CurrencyType == Wallet.Currency.GEMS ? "gemSuits" : "coinSuits") ? blackMarketGoods[item.CurrencyType == Wallet.Currency.GEMS ? "gemSuits" : "coinSuits"] : null;
                item.NameId = customizationItems[item.Id].nameID;
                item.ItemName = customizationItems[item.Id].prefabID;
            }
            else
            {
                CardDefinition card = CardDefinitions.GetDefinitionForCardId(item.Id);
                // A card id of type Hero or Jugg is a hero good. Failing that, a consumable
                // purchase id is a consumable, and otherwise the id is its own type.
                if (card != null && (card.Type == CardDefinition.CardType.Hero || card.Type == CardDefinition.CardType.Jugg))
                {
                    item.Type = "hero";
                }
                else if (consumablePurchases.Contains(item.Id))
                {
                    item.Type = "consumable";
                }
                else
                {
                    item.Type = item.Id;
                }
                // Non-customization goods are displayed by their own id's row, if one exists.
                display = blackMarketGoods.ContainsKey(item.Id) ? blackMarketGoods[item.Id] : null;
                if (display != null)
                {
                    item.NameId = display.GetString("nameId");
                    item.ItemName = display.GetString("icon");
                }
            }
            if (display != null)
            {
                // The description comes from whichever display row was chosen; it stays null when
                // there is none.
                item.DescId = display.GetString("descId");
            }
            blackMarketItems.Add(item);
        }
    }

    public List<BlackMarketItem> GetBlackMarketItems()
    {
        // Returns the current list itself, not a copy.
        return blackMarketItems;
    }
    #endregion

    #region sell market
    //! The sell market's goods: from the shop/getsellinfo response, or, from the newSession response, the week's goods of the config.
    public void LoadOnSaleItemsFromJson(JSONObject json)
    {
        if (json == null)
        {
            return;
        }
        // sellMarketData, which carries goods with purchase state, is used when both keys are
        // present.
        if (json.ContainsKey("sellMarketData"))
        {
            JSONObject data = json.GetObject("sellMarketData");
            saleMarketTime = (int)data.GetNumber("time");
            onSaleItems = new List<onSaleItem>();
            foreach (JSONValue row in data.GetArray("sellMarketItems"))
            {
                // The running count gives each good its position, which numbers its localization
                // key from 1.
                onSaleItem item = CreateOnSaleItem(row.Obj.GetObject("context"), onSaleItems.Count);
                item.hasBought = row.Obj.GetBoolean("isBought");
                onSaleItems.Add(item);
            }
        }
        else if (json.ContainsKey("sellMarketInfo"))
        {
            // sellMarketInfo gives only the week, and the goods come from the config rows with
            // that time. Time 2 keeps only the week-2 goods.
            saleMarketTime = (int)json.GetObject("sellMarketInfo").GetNumber("time");
            onSaleItems = new List<onSaleItem>();
            foreach (JSONObject good in sellMarketGoods)
            {
                if ((int)good.GetNumber("time") == saleMarketTime)
                {
                    onSaleItems.Add(CreateOnSaleItem(good, onSaleItems.Count));
                }
            }
        }
    }

    /// <summary>
    /// index is the good's position among the week's goods.
    /// </summary>
    private onSaleItem CreateOnSaleItem(JSONObject good, int index)
    {
        onSaleItem item = new onSaleItem();
        item.itemID = good.GetString("id");
        item.currency = good.GetString("currency");
        item.price = (int)good.GetNumber("price");
        // Missing or out-of-range weeks are clamped into 1 to 3. Week 2 with index 0 gives
        // "DiscountStoreSecondWeekItem1".
        int week = Mathf.Clamp((int)good.GetNumber("time"), 1, WeekNames.Length);
        item.itemName = "DiscountStore" + WeekNames[week - 1] + "WeekItem" + (index + 1);
        item.desId = item.itemName + "Desc";
        // A hero item sets the hero, and a customization set fills customizations; items of any
        // other kind are ignored.
        foreach (JSONValue row in good.GetArray("items"))
        {
            string id = row.Obj.GetString("id");
            if (row.Obj.GetString("type") == "hero")
            {
                // An id without a mapped name is used as the name itself.
                item.hero = heroNames.ContainsKey(id) ? heroNames[id] : id;
            }
            else if (customizationSets.ContainsKey(id))
            {
                // A second set item replaces the map rather than merging into it.
                item.customizations = new Dictionary<string, string>();
                foreach (string part in customizationSets[id])
                {
                    CustomizationItemDefinition def = GetCustomizationItemDefinition(part);
                    if (def != null)
                    {
                        // Parts of the same category overwrite each other, and the hero comes from
                        // the last known part.
                        item.customizations[def.category] = part;
                        item.hero = def.heroID;
                    }
                }
            }
        }
        return item;
    }

    public List<onSaleItem> GetOnSaleItems()
    {
        // Returns the current list itself; a later load assigns a new list instead of changing
        // this one.
        return onSaleItems;
    }
    #endregion
}

/*
 * Runs a local black market by drawing up to four weighted random offers from the market config.
 * The offers are saved in BoomPrefs under "blackMarketStatus" and restored by the constructor.
 * Each offer's hasBought stays -1 until ChangeItemBoughtStatus or CheckItems sets it to 1.
 * GetCurrentItems draws again once the scheduled refresh time has passed or when nothing is on
 * offer. ForceRefreshItem instead spends one of the daily manual refreshes, which reset at 21:00
 * UTC. Before every draw, owned hero cards and suit entries with no unowned customization left are
 * pruned from the market config the manager holds.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Boomlagoon.JSON;

public class DDLocalServerBlackMarketData : IDorreRioBasse
{
    /// <summary>
    /// For suit offers the type is a customization name; for every other offer it is the config
    /// entry's type.
    /// </summary>
    public string type;
    public int amount;
    public string currency;
    public double price;
    /// <summary>
    /// Weight only drives the draw in RefreshItem. GenerateJson leaves it out, so offers restored
    /// from saved state have weight 0.
    /// </summary>
    public int weight;
    /// <summary>
    /// -1 means offered but not bought; 1 means bought.
    /// </summary>
    public int hasBought;

    public DDLocalServerBlackMarketData()
    {
        //预制商品，未购买
        hasBought = -1;
    }

    /// <summary>
    /// Copies an offer from the config but resets hasBought, so every drawn offer starts unbought.
    /// </summary>
    public DDLocalServerBlackMarketData(DDLocalServerBlackMarketData source)
    {
        type = source.type;
        amount = source.amount;
        currency = source.currency;
        price = source.price;
        weight = source.weight;
        hasBought = -1;
    }

    public DDLocalServerBlackMarketData(string t, int a, string c, double p, int w)
    {
        type = t;
        amount = a;
        currency = c;
        price = p;
        weight = w;
        hasBought = -1;
    }

    public override JSONObject GenerateJson()
    {
        JSONObject json = new JSONObject
        {
            {"type", type},
            {"amount", amount},
            {"currency", currency},
            {"price", price},
            {"hasBought", hasBought}
        };
        return json;
    }
}

namespace Server.Functions
{
    public class BlackMarketManager : BaseStorage
    {
        static BlackMarketManager ms_this;
        /// <summary>
        /// The current offer, at most four entries, written out by SaveBlackMarketState.
        /// </summary>
        List<DDLocalServerBlackMarketData> CurrentBlackMarketItems;
        /// <summary>
        /// Unowned customizations that can be bought with gems or with coins, each paired with its
        /// scaled price; CheckCustomizations rebuilds both lists before each draw.
        /// </summary>
        List<KeyValuePair<string, int>> GemSuits;
        List<KeyValuePair<string, int>> CoinSuits;
        DDLocalConfigBlackMarket blackMarketData;
        /// <summary>
        /// Manual refreshes left before the next 21:00 UTC reset.
        /// </summary>
        int todayRemainTimes;
        DateTime lastRefreshTime;
        DateTime nextRefreshTime;

        /// <summary>
        /// Starts with a full daily allowance. If a saved state exists, it restores both times, the
        /// offers and the allowance, then restores the allowance to full if a reset boundary has
        /// passed since the saved refresh.
        /// </summary>
        public BlackMarketManager()
        {
            blackMarketData = DorreRioConfigManager.Instance.ddConfigConfigBlackMarket;
            CurrentBlackMarketItems = new List<DDLocalServerBlackMarketData>();
            GemSuits = new List<KeyValuePair<string, int>>();
            CoinSuits = new List<KeyValuePair<string, int>>();
            todayRemainTimes = blackMarketData.OneDayRefreshTime;
            lastRefreshTime = DateTime.UtcNow;
            string statusString = BoomPrefs.GetString("blackMarketStatus");
            if (!string.IsNullOrEmpty(statusString))
            {
                JSONObject statusJson = JSONObject.Parse(statusString);
                string lastTimeString = statusJson.GetString("lastRefreshTime");
                if (string.IsNullOrEmpty(lastTimeString))
                    lastRefreshTime = DateTime.UtcNow;
                else
                    lastRefreshTime = DateTime.Parse(lastTimeString);
                string nextTimeString = statusJson.GetString("nextRefreshTime");
                // A missing nextRefreshTime falls back to now, so the next GetCurrentItems call
                // draws new offers once any time has passed.
                if (string.IsNullOrEmpty(nextTimeString))
                    nextRefreshTime = DateTime.UtcNow;
                else
                    nextRefreshTime = DateTime.Parse(nextTimeString);
                JSONArray itemsArray = statusJson.GetArray("blackMarketItems");
                foreach (JSONValue itemValue in itemsArray)
                {
                    var item = new DDLocalServerBlackMarketData();
                    JSONObject itemJson = itemValue.Obj;
                    item.type = itemJson.GetString("type");
                    item.amount = (int)itemJson.GetNumber("amount");
                    item.currency = itemJson.GetString("currency");
                    item.price = itemJson.GetNumber("price");
                    item.hasBought = (int)itemJson.GetNumber("hasBought");
                    CurrentBlackMarketItems.Add(item);
                }
                todayRemainTimes = (int)statusJson.GetNumber("todayRemainTimes");
                CheckRefreshTimesRefreshTime();
            }
        }

        public static BlackMarketManager Instance
        {
            get
            {
                if (ms_this == null)
                {
                    ms_this = new BlackMarketManager();
                }
                return ms_this;
            }
        }

        private int nextRefreshCost
        {
            get
            {
                // usedTimes counts manual refreshes spent today. With a daily allowance of 3 and 1
                // left, usedTimes is 2 and the cost is RefreshCost[2]. From the fourth use on, the
                // cost is 0.
                int usedTimes = blackMarketData.OneDayRefreshTime - todayRemainTimes;
                if (usedTimes < 3)
                    return blackMarketData.RefreshCost[usedTimes];
                return 0;
            }
        }

        public void ForceRefreshItem()
        {
            // Does nothing once the allowance is used up, so this method never takes the counter
            // below zero.
            if (todayRemainTimes <= 0)
                return;
            todayRemainTimes--;
            RefreshItem();
            // Stamping the time after the draw stops CheckRefreshTimesRefreshTime from restoring
            // the allowance before the next 21:00 UTC boundary.
            lastRefreshTime = DateTime.UtcNow;
            SaveBlackMarketState();
        }

        private void RefreshItem()
        {
            // Pruning runs first so that owned heroes and empty suit entries are no longer
            // candidates, and so the suit lists used below are current.
            CheckCustomizations();
            CheckHeros();
            CurrentBlackMarketItems = new List<DDLocalServerBlackMarketData>();
            // Drawing from a copy lets drawn keys be removed without changing the config's own
            // dictionary.
            var candidates = new Dictionary<string, DDLocalServerBlackMarketData>(blackMarketData.BlackMarketItems);
            int remainWeight = blackMarketData.TotalWeight;
            string pickedKey = string.Empty;
            // This is a draw without replacement. A drawn candidate is removed even when it adds
            // no offer, so the result can hold fewer than four items.
            while (CurrentBlackMarketItems.Count < 4 && candidates.Count > 0)
            {
                int roll = UnityEngine.Random.Range(0, remainWeight);
                var picked = new DDLocalServerBlackMarketData();
                foreach (var pair in candidates)
                {
                    // roll starts in [0, remainWeight), and weights are subtracted in enumeration
                    // order until roll reaches 0 or below. For example, weights 10, 20, 30 with
                    // roll 15 give 5 and then -15, so the second entry is picked.
                    roll -= pair.Value.weight;
                    if (roll <= 0)
                    {
                        pickedKey = pair.Key;
                        picked = pair.Value;
                        break;
                    }
                }
                switch (picked.type)
                {
                    case "cardBoostConsumable1":
                    case "magnetBoostConsumable1":
                    case "missionBoostConsumable1":
                    case "powerupBoostConsumable1":
                    case "dashBoostConsumable1":
                        // Boost consumables are offered only once the mission index exceeds 5.
                        if (MissionHandler.Instance.missionIndex > 5)
                            CurrentBlackMarketItems.Add(new DDLocalServerBlackMarketData(picked));
                        break;
                    case "coin":
                    case "heart":
                    case "rareCard":
                    case "epicCard":
                    case "1005":
                        CurrentBlackMarketItems.Add(new DDLocalServerBlackMarketData(picked));
                        break;
                    case "coinSuits":
                    {
                        // A suit offer takes a random unowned customization: its name becomes the
                        // type and its scaled price becomes the price, while amount and weight
                        // come from the config entry.
                        var coinSuit = UtilityFunctions.GetRandomEntryFromList(CoinSuits);
                        CurrentBlackMarketItems.Add(new DDLocalServerBlackMarketData(coinSuit.Key, picked.amount, "COINS", coinSuit.Value, picked.weight));
                        break;
                    }
                    case "gemSuits":
                    {
                        var gemSuit = UtilityFunctions.GetRandomEntryFromList(GemSuits);
                        CurrentBlackMarketItems.Add(new DDLocalServerBlackMarketData(gemSuit.Key, picked.amount, "GEMS", gemSuit.Value, picked.weight));
                        break;
                    }
                    default:
                        break;
                }
                // Shrinking the range by the drawn weight keeps later rolls matched to the
                // candidates left, as long as TotalWeight equals the sum of their weights.
                remainWeight -= picked.weight;
                candidates.Remove(pickedKey);
            }
        }

        public void GetCurrentItems()
        {
            // Scheduled draws and draws for an empty offer do not spend the manual allowance.
            if (DateTime.UtcNow.CompareTo(nextRefreshTime) > 0)
                RefreshItem();
            if (CurrentBlackMarketItems.Count == 0)
                RefreshItem();
            // The allowance check runs before lastRefreshTime is stamped below, so it compares
            // against the previous visit.
            CheckRefreshTimesRefreshTime();
            CheckNextRefreshTime();
            CheckItems();
            lastRefreshTime = DateTime.UtcNow;
            SaveBlackMarketState();
        }

        private void CheckRefreshTimesRefreshTime()
        {
            DateTime now = DateTime.UtcNow;
            // The daily reset is at 21:00 UTC. At 10:00, today's 21:00 is still ahead, so the
            // boundary is yesterday's 21:00; at 22:00, the boundary is today's 21:00.
            DateTime resetTime = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddHours(21);
            if (now.CompareTo(resetTime) <= 0)
                resetTime = resetTime.AddDays(-1);
            // A refresh stamped before that boundary means a reset has passed since, so the
            // allowance is restored to the daily count.
            if (lastRefreshTime.CompareTo(resetTime) < 0)
                todayRemainTimes = blackMarketData.OneDayRefreshTime;
        }

        private void CheckNextRefreshTime()
        {
            // Takes the first hour in list order that is still ahead today, so the earliest
            // upcoming hour is chosen only when RefreshTime is ascending. Once all of today's
            // hours have passed, nextRefreshTime keeps its old value.
            foreach (int hour in blackMarketData.RefreshTime)
            {
                DateTime now = DateTime.UtcNow;
                DateTime refreshAt = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0).AddHours(hour);
                if (now.CompareTo(refreshAt) < 0)
                {
                    nextRefreshTime = refreshAt;
                    break;
                }
            }
        }

        public JSONObject GenerateJsonObject()
        {
            var json = new JSONObject();
            json.Add("todayRemainTimes", todayRemainTimes);
            var itemsArray = new JSONArray();
            foreach (var item in CurrentBlackMarketItems)
                itemsArray.Add(item.GenerateJson());
            json.Add("blackMarketItems", itemsArray);
            // Times are written with DateTime.ToString and read back with DateTime.Parse in the
            // constructor.
            json.Add("lastRefreshTime", lastRefreshTime.ToString());
            json.Add("nextRefreshTime", nextRefreshTime.ToString());
            // Adds the cost of the next manual refresh, derived from the allowance, so the JSON
            // carries it alongside the remaining count.
            json.Add("nextRefreshCost", nextRefreshCost);
            return json;
        }

        public void SaveBlackMarketState()
        {
            BoomPrefs.SetString("blackMarketStatus", GenerateJsonObject().ToString());
        }

        public void ChangeItemBoughtStatus(string type, int amount)
        {
            // Marks the first offer that matches both type and amount, then saves so the bought
            // state is kept across restarts.
            var boughtItem = CurrentBlackMarketItems.Find(r => r.type.Equals(type) && r.amount == amount);
            boughtItem.hasBought = 1;
            SaveBlackMarketState();
        }

        /// <summary>
        /// Removes a customization from whichever suit list holds it, checking the gem list first.
        /// Once that list is empty, the matching suit entry is deleted from the config.
        /// </summary>
        public void DeleteSuit(string customizationId)
        {
            var gemSuit = GemSuits.Find(r => r.Key == customizationId);
            if (!UtilityFunctions.IsNull(gemSuit))
            {
                GemSuits.Remove(gemSuit);
                if (GemSuits.Count <= 0)
                    blackMarketData.DeleteItem("gemSuits");
                return;
            }
            var coinSuit = CoinSuits.Find(r => r.Key == customizationId);
            if (!UtilityFunctions.IsNull(coinSuit))
            {
                CoinSuits.Remove(coinSuit);
                if (CoinSuits.Count <= 0)
                    blackMarketData.DeleteItem("coinSuits");
            }
        }

        /// <summary>
        /// Removes a hero's entry straight from the config dictionary so later draws cannot pick
        /// it; an unknown id is ignored.
        /// </summary>
        public void DeleteHero(string id)
        {
            if (blackMarketData.BlackMarketItems.ContainsKey(id))
                blackMarketData.BlackMarketItems.Remove(id);
        }

        public void CheckCustomizations()
        {
            // Both lists are rebuilt from scratch, so a suit removed by DeleteSuit comes back if
            // it is still unowned.
            CoinSuits = new List<KeyValuePair<string, int>>();
            GemSuits = new List<KeyValuePair<string, int>>();
            var customizations = DorreRioConfigManager.Instance.qqConfigCustomizations.customizationsDict;
            var ownedCustomizations = CustomizationStorage.Instance.ownedCustonmizations;
            foreach (var customization in customizations.Values)
            {
                if (ownedCustomizations.ContainsKey(customization.name))
                    continue;
                switch (customization.currency)
                {
                    case "COINS":
                        // The suit price is the customization's price times the config entry's
                        // price used as a factor, truncated to int: 500 times 0.8 gives 400.
                        CoinSuits.Add(new KeyValuePair<string, int>(customization.name, (int)(customization.price * blackMarketData.BlackMarketItems["coinSuits"].price)));
                        break;
                    case "GEMS":
                        GemSuits.Add(new KeyValuePair<string, int>(customization.name, (int)(customization.price * blackMarketData.BlackMarketItems["gemSuits"].price)));
                        break;
                    default:
                        break;
                }
            }
            // A suit entry with no unowned customization left is deleted from the config.
            if (GemSuits.Count == 0)
                blackMarketData.DeleteItem("gemSuits");
            if (CoinSuits.Count == 0)
                blackMarketData.DeleteItem("coinSuits");
        }

        public void CheckHeros()
        {
            var ownedHeroCards = CardStorage.Instance.ownedHeroCards;
            if (UtilityFunctions.IsNull(ownedHeroCards))
                return;
            // Each owned hero card id is passed to DeleteItem, so those heroes drop out of the
            // config before the draw.
            foreach (var pair in ownedHeroCards)
                blackMarketData.DeleteItem(pair.Key);
        }

        public void CheckItems()
        {
            foreach (var item in CurrentBlackMarketItems)
            {
                // An offer for hero card 1005 is shown as bought once that id is in the owned hero
                // cards.
                if (item.type == "1005" && CardStorage.Instance.ownedHeroCards.ContainsKey("1005"))
                    item.hasBought = 1;
            }
        }
    }
}

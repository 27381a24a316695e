/*
 * Keeps a weekly rotating list of sell-market goods and stores it as JSON under the
 * "sellMarketStatus" key through BoomPrefs. The constructor is reached through the lazy Instance
 * getter. It restores the goods, the last refresh time and the rotation counter, then calls
 * CheckRefreshTimesRefreshTime, which replaces the goods once seven days have passed and saves in
 * either case. handlePurchaseById looks a good up by id, applies its currency effect, grants its
 * items through handleAddItems, marks it bought and saves again. GenerateJsonObject builds both
 * the saved form and the client form, so its keys must match what the constructor reads.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System;

namespace Server.Functions
{
    public class SellMarketManager : BaseStorage
    {
        #region local field define
        /// <summary>
        /// Shared instance, created on first access to Instance.
        /// </summary>
        private static SellMarketManager ms_this;
        /// <summary>
        /// Current goods keyed by id. Keys must be unique, because Dictionary.Add throws on a
        /// repeated id.
        /// </summary>
        private Dictionary<string, DorreRioServerSellGood> currentSellMarketGoods;
        /// <summary>
        /// This starting value lies far enough in the past that the first check without saved state
        /// triggers a refresh.
        /// </summary>
        private DateTime lastRefreshTime = new DateTime(2000, 1, 1);
        private TimeSpan IntervalTime = new TimeSpan(7, 0, 0, 0);
        /// <summary>
        /// Rotation counter passed to GetDatasByTimes. Without saved state it starts at 0, so the
        /// first refresh asks for rotation 1.
        /// </summary>
        private double time;
        #endregion local field define



        public SellMarketManager()
        {
            currentSellMarketGoods = new Dictionary<string, DorreRioServerSellGood>();
            string jsonStr = BoomPrefs.GetString("sellMarketStatus");
            if (!string.IsNullOrEmpty(jsonStr))
            {
                JSONObject rootJson = JSONObject.Parse(jsonStr);

                // Reads back the string that GenerateJsonObject writes with
                // lastRefreshTime.ToString().
                string time = rootJson.GetString("lastRefreshTime");
                lastRefreshTime = DateTime.Parse(time);

                JSONArray sellMarketItems = rootJson.GetArray("sellMarketItems");
                foreach (JSONValue one in sellMarketItems)
                {
                    JSONObject item = one.Obj;
                    DorreRioServerSellGood container = new DorreRioServerSellGood();
                    container.id = item.GetString("id");
                    container.isBought = item.GetBoolean("isBought");

                    // Only id and isBought are saved, so the full config entry is looked up again
                    // by id on load.
                    container.context = DorreRioConfigManager.Instance.qqConfigSellMarket.GetDataById(container.id);

                    currentSellMarketGoods.Add(container.id, container);
                }
                this.time = rootJson.GetNumber("time");
            }

            // Runs after loading, so a save older than seven days is refreshed at once.
            CheckRefreshTimesRefreshTime();
        }

        public static SellMarketManager Instance
        {
            get
            {
                if (ms_this == null)
                {
                    ms_this = new SellMarketManager();
                }
                return ms_this;
            }
        }

        /// <summary>
        /// activate sell market when app start.
        /// </summary>
        public void CheckRefreshTimesRefreshTime()
        {
            DateTime now = DateTime.UtcNow;
            TimeSpan d = now - lastRefreshTime;

            // Example: a refresh 8 days ago gives a d of 8 days, which is at least 7, so the goods
            // are replaced. A refresh 6 days ago leaves them unchanged.
            if (d >= IntervalTime)
            {
                //update last refresh time
                lastRefreshTime = DateTime.UtcNow;

                // Moves to the next rotation, e.g. 3 becomes 4, and fetches that rotation's goods.
                // The Clear below drops the bought flags of the previous rotation.
                time = time + 1;

                //clear current items
                currentSellMarketGoods.Clear();

                //generate new items
                List<DorreRioSellMarketData> datas = DorreRioConfigManager.Instance.qqConfigSellMarket.GetDatasByTimes(time);

                foreach (DorreRioSellMarketData data in datas)
                {
                    DorreRioServerSellGood container = new DorreRioServerSellGood();
                    container.id = data.id;
                    container.isBought = false;
                    container.context = data;


                    currentSellMarketGoods.Add(container.id, container);
                }
            }
            // Saves even when no refresh happened, which also writes a first save on a fresh
            // start.
            this.SaveSellMarketState();
        }

        public JSONObject GenerateJsonObject()
        {
            JSONObject sellMarketJson = new JSONObject();
            JSONArray itemsArr = new JSONArray();
            foreach (KeyValuePair<string, DorreRioServerSellGood> kvp in currentSellMarketGoods)
            {
                itemsArr.Add(kvp.Value.GenerateJson());
            }
            sellMarketJson.Add("sellMarketItems", itemsArr);
            sellMarketJson.Add("lastRefreshTime", lastRefreshTime.ToString());
            sellMarketJson.Add("time", time);

            return sellMarketJson;
        }

        public JSONObject GenerateTimeToJsonObject()
        {
            JSONObject sellMarketJson = new JSONObject() { { "time", this.time } };

            return sellMarketJson;
        }

        public void SaveSellMarketState()
        {
            string saveData = this.GenerateJsonObject().ToString();

            BoomPrefs.SetString("sellMarketStatus", saveData);
        }

        public JSONObject handlePurchaseById(string goodId)
        {
            JSONObject response = new JSONObject();

            // An unknown id yields only an error object with code "havenotgood"; nothing is
            // changed or saved.
            if (!currentSellMarketGoods.ContainsKey(goodId))
            {
                response.Add("error", new JSONObject { { "code", "havenotgood" } });
            }
            else
            {
                DorreRioServerSellGood container = currentSellMarketGoods[goodId];

                DorreRioSellMarketData data = container.context;

                // GEMS passes the negated price to the game state and saves it. RMBS only attaches
                // the current game state. Any other currency adds no gameState entry.
                if (data.currency.Equals("GEMS"))
                {
                    GameStateProvider.Instance.ChangeGameStateByGem(-data.price);
                    GameStateProvider.Instance.SaveGameStates();
                    response.Add("gameState", GameStateProvider.Instance.GenerateJsonObject());
                }
                if (data.currency.Equals("RMBS"))
                {
                    response.Add("gameState", GameStateProvider.Instance.GenerateJsonObject());
                }

                // The flag tells which storages changed, so only those are serialised into the
                // response.
                int flag = this.handleAddItems(data.items);

                if (flag == 1)
                {
                    response.Add("cards", CardStorage.Instance.GenerateJsonArray());
                }

                else if (flag == 2)
                {
                    response.Add("cards", CardStorage.Instance.GenerateJsonArray());
                    response.Add("customizationItems", CustomizationStorage.Instance.GenerateJsonObject());
                }



                // Marks the good bought and persists it, so the mark survives a restart until the
                // next refresh clears the goods.
                container.isBought = true;
                this.SaveSellMarketState();
            }

            return response;
        }

        private int handleAddItems(List<QQSellMarketItem> list)
        {
            // Returns 0 for a null or empty list, or for a list with no hero or sets entries.
            // Otherwise it returns the flag of the last such entry, e.g. [sets, hero] returns 1.
            int flag = 0;
            if (list == null || list.Count == 0)
            {
                return flag;
            }

            foreach (QQSellMarketItem qqItem in list)
            {
                if (qqItem.Type.Equals("hero"))
                {
                    // Each hero entry adds one card and saves card storage at once.
                    CardStorage.Instance.AddCard(qqItem.Id, 1);
                    CardStorage.Instance.SaveCardState();
                    flag = 1;
                }
                else if (qqItem.Type.Equals("sets"))
                {
                    string nameOfSet = qqItem.Id;
                    DorreRioConfigCustomizationSets qqSets = DorreRioConfigManager.Instance.qqConfigCustomizationSets;
                    // A sets entry expands to every customization id of that set, and
                    // customization storage is saved once after the loop.
                    List<string> customizations = qqSets.GetCustomizationsBySetName(nameOfSet);
                    foreach (string id in customizations)
                    {
                        CustomizationStorage.Instance.AddNewCustomization(id);
                    }
                    CustomizationStorage.Instance.SaveCustomizations();
                    flag = 2;
                }
            }

            return flag;
        }


    }
}

/*
 * Keeps one player's progress in memory: currencies, hearts and their hourly refill timer, scores,
 * cosmetics and card lists. It stores that progress as a JSON string under the "gameStateServer"
 * preference key. The constructor either seeds new-user defaults or parses that stored JSON. The
 * ChangeGameState methods change fields after runs, purchases, revives and equipment changes, and
 * several of them report progress to OpEventHandler. Nothing is persisted until SaveGameStates
 * runs; it rebuilds the JSON through GenerateJsonObject. Coins and gems are held with a fixed
 * offset behind the COINS and GEMS properties, and the balance arithmetic in this class goes
 * through those properties.
 */
using System;
using UnityEngine;
using Boomlagoon.JSON;

namespace Server.Functions
{
    public class GameStateProvider
    {
        /// <summary>
        /// Raw stored balances that include the offset added by the COINS and GEMS setters, so read
        /// and write them through those properties.
        /// </summary>
        public double coins;
        public double gems;

        public double hearts;
        /// <summary>
        /// Local-time string marking the start of the current one-hour refill period; SetHeartTime
        /// reads it back with DateTime.Parse.
        /// </summary>
        public string heartTime;
        /// <summary>
        /// Stock of each heart drag size. ConsumeHeartDrag spends one per call and only while the
        /// count is above zero.
        /// </summary>
        public int heartDragSmallCount;
        public int heartDragMediumCount;
        public int heartDragBigCount;
        /// <summary>
        /// Starts true and is overwritten from saved JSON. ChangeGameState clears it once a run
        /// reports a non-negative missionProgress.
        /// </summary>
        public bool isNewUser = true;
        public bool isFirstPurchase = true;

		public double level;
        public double score;
        public double distance;
        public string serverTime;
        public string highScoreHero;
        /// <summary>
        /// Card list of the run that set the current classic-mode high score; ChangeGameState
        /// replaces it with that run's usedCards.
        /// </summary>
        public JSONArray highScoreEquipments;
        public string equippedCard = "";

        public string head;
        public string body;
        public string arms;
        public string feet;

        public JSONArray lastUsedCards;
        public JSONArray firstCards;

        /// <summary>
        /// Score breakdown of the most recent ChangeGameState call. New users get an empty object.
        /// For a user loaded from saved state it stays null until ChangeGameState runs.
        /// </summary>
        private JSONObject gotJson;

        /// <summary>
        /// The getter removes the offset of 618 and the setter adds it back. For example, setting
        /// COINS to 100 stores 718 in coins, and reading COINS returns 100.
        /// </summary>
        public double COINS
        {
            get
            {
                return coins - 618;
            }
            set
            {
                coins = value + 618;
            }
        }

        public double GEMS
        {
            get
            {
                return gems - 618;
            }
            set
            {
                gems = value + 618;
            }
        }

        /// <summary>
        /// Lifetime totals across every game mode; ChangeGameState grows them and
        /// GenerateJsonObject persists them.
        /// </summary>
        private double accumulatedScore;
        private double accumulatedDistance;

        /// <summary>
        /// Working JSON object that the constructor parses into. GenerateJsonObject replaces it,
        /// and SaveGameStates adds to it before writing it out.
        /// </summary>
        private JSONObject gamestates;

        public bool unlockedClassicMode;

        /// <summary>
        /// Score of the last run from ChangeGameState in any mode, kept in a static field rather
        /// than per instance.
        /// </summary>
        public static double newScores;

        public string GUID;

        private static GameStateProvider ms_this;

        /// <summary>
        /// Created on first access, so the saved state is read from preferences only when Instance
        /// is first used.
        /// </summary>
        public static GameStateProvider Instance
        {
            get
            {
                if (ms_this == null)
                {
                    ms_this = new GameStateProvider();
                }

                return ms_this;
            }
        }
        
        /// <summary>
        /// The constructor for the "server" state.
        /// </summary>
        public GameStateProvider()
        {
            // Holds the saved state string; an empty or missing value selects the new-user branch.
            string jsonValue = BoomPrefs.GetString("gameStateServer");
            
            // New user default states
            if (string.IsNullOrEmpty(jsonValue))
            {
                // Level, score, distance and the four avatar slots are not set here, so they keep
                // their defaults of zero or null.
                hearts = DorreRioConfigConfig.initialHearts;
                heartDragSmallCount = 1;
                heartDragMediumCount = 1;
                heartDragBigCount = 1;

                // These go through the properties, so the configured starting amounts are stored
                // with the offset added.
                COINS = DorreRioConfigConfig.initialCoins;
                GEMS = DorreRioConfigConfig.initialGems;

                highScoreEquipments = new JSONArray();
                equippedCard = string.Empty;
                lastUsedCards = new JSONArray();
                firstCards = new JSONArray();

                gotJson = new JSONObject();
                
                // Starts the refill timer at the moment the user is created, in local time.
                heartTime = DateTime.Now.ToString();
                serverTime = DateTime.Now.ToString();
                GUID = System.Guid.NewGuid().ToString();
            }
            else
            {
                // Restores every field written by GenerateJsonObject, plus isNewUser, which
                // SaveGameStates adds.
                gamestates = JSONObject.Parse(jsonValue);

                hearts = gamestates.GetNumber("hearts");
                heartDragSmallCount = (int) gamestates.GetNumber("smallDrag");
                heartDragMediumCount = (int) gamestates.GetNumber("mediumDrag");
                heartDragBigCount = (int) gamestates.GetNumber("bigDrag");
                heartTime = gamestates.GetString("heartTime");
                
                level = gamestates.GetNumber("level");
                score = gamestates.GetNumber("score");
                distance = gamestates.GetNumber("distance");
                serverTime = gamestates.GetString("serverTime");
                highScoreHero = gamestates.GetString("highScoreHero");
                highScoreEquipments = gamestates.GetArray("highScoreEquipments");

                COINS = gamestates.GetNumber("COINS");
                GEMS = gamestates.GetNumber("GEMS");
                equippedCard = gamestates.GetString("equippedCard");

                head = gamestates.GetString("head");
                body = gamestates.GetString("body");
                arms = gamestates.GetString("arms");
                feet = gamestates.GetString("feet");

                lastUsedCards = gamestates.GetArray("lastUsedCards");
                firstCards = gamestates.GetArray("firstCards");

                accumulatedScore = gamestates.GetNumber("accumulatedScore");
                accumulatedDistance = gamestates.GetNumber("accumulatedDistance");

                unlockedClassicMode = gamestates.GetBoolean("unlockedClassicMode");
                GUID = gamestates.GetString("GUID");
                
                // Runs after hearts and heartTime are loaded, so it can credit any hearts that
                // refilled while the game was closed.
                SetHeartTime();

                isNewUser = gamestates.GetBoolean("isNewUser");
            }
        }

        /// <summary>
        /// Persists the state under the same preference key the constructor reads.
        /// </summary>
        public void SaveGameStates()
        {
            // Must run first: it replaces gamestates with a fresh object holding the current
            // fields, which the following Adds extend before serialization.
            var json = GenerateJsonObject();
            
            // Add isNewUser to server play json for server play
            gamestates.Add("isNewUser", isNewUser);
            
            gamestates.Add("unlockedClassicMode", unlockedClassicMode);
            BoomPrefs.SetString("gameStateServer", gamestates.ToString());
        }


        /// <summary>
        /// Get the "got" json object directly.
        /// </summary>
        /// <returns>The got json object.</returns>
        public JSONValue GenerateGotJsonObject()
        {
            // Returns the breakdown built by the last ChangeGameState call. The same object is
            // returned, not a copy.
            return gotJson;
        }

        /// <summary>
        /// Returns the json for the gamestate on the server.
        /// </summary>
        /// <returns></returns>
        public JSONObject GenerateJsonObject()
        {
            // Starts a new object on each call, so no keys from earlier calls or from the loaded
            // JSON carry over.
            gamestates = new JSONObject();

            gamestates.Add("hearts", hearts);
            // heartTime is written only when it is set. Otherwise the key is left out, and on
            // reload SetHeartTime starts a new timer if hearts are below the initial count.
            if (!string.IsNullOrEmpty(heartTime))
            {
                gamestates.Add("heartTime", heartTime);
            }
            gamestates.Add("smallDrag", heartDragSmallCount);
            gamestates.Add("mediumDrag", heartDragMediumCount);
            gamestates.Add("bigDrag", heartDragBigCount);
            gamestates.Add("level", level);
            gamestates.Add("score", score);
            gamestates.Add("distance", distance);
            // Stamps the current UTC time on each call, so the stored serverTime records the last
            // serialization rather than the loaded value.
            gamestates.Add("serverTime", DateTime.UtcNow.ToString());
            gamestates.Add("highScoreHero", highScoreHero);
            gamestates.Add("highScoreEquipments", highScoreEquipments);
            gamestates.Add("COINS", COINS);
            gamestates.Add("GEMS", GEMS);
            gamestates.Add("equippedCard", equippedCard);

            gamestates.Add("head", head);
            gamestates.Add("body", body);
            gamestates.Add("arms", arms);
            gamestates.Add("feet", feet);
            
            gamestates.Add("lastUsedCards", lastUsedCards);
            gamestates.Add("firstCards", firstCards);

            gamestates.Add("accumulatedScore", accumulatedScore);
            gamestates.Add("accumulatedDistance", accumulatedDistance);
            gamestates.Add("unlockedClassicMode", unlockedClassicMode);
            gamestates.Add("GUID", GUID);

            return gamestates;
        }

        /// <summary>
        /// Simulate the death on the game server
        /// </summary>
        public void ConsumeOneHeart()
        {
            // If hearts were full before this call, the refill timer restarts now. Otherwise
            // SetHeartTime first credits any refills already due.
            hearts--;

            // Example: with initialHearts of 5, a drop from 5 to 4 sets heartTime to now. A drop
            // from 4 to 3 keeps the running timer.
            if (hearts == DorreRioConfigConfig.initialHearts - 1)
            {
                heartTime = DateTime.Now.ToString();
            }
            else
            {
                SetHeartTime();
            }
        }

        /// <summary>
        /// Consume a heart drag of the given type and recover hearts.
        /// </summary>
        /// <param name="type"></param>
        public void ConsumeHeartDrag(int type)
        {
            // The int is matched against the HeartDragWeaponType values. An unknown type, or a
            // drag whose count is zero, changes nothing.
            switch (type)
            {
                case (int)HeartDragWeaponType.Small:
                    if (heartDragSmallCount > 0)
                    {
                        heartDragSmallCount--;
                        hearts += DorreRioConfigConfig.smallHeartDragRecover;
                    }
                    break;
                case (int)HeartDragWeaponType.Medium:
                    if (heartDragMediumCount > 0)
                    {
                        heartDragMediumCount--;
                        hearts += DorreRioConfigConfig.mediumHeartDragRecover;
                    }
                    break;
                case (int)HeartDragWeaponType.Big:
                    if (heartDragBigCount > 0)
                    {
                        heartDragBigCount--;
                        hearts += DorreRioConfigConfig.bigHeartDragRecover;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Adds one heart while hearts are below maxHeartsGenerated. It leaves heartTime unchanged.
        /// </summary>
        public void WatchAddHeardAd()
        {
            if (hearts < DorreRioConfigConfig.maxHeartsGenerated)
            {
                hearts++;
            }
        }

        public void UnlockClassicMode()
        {
            unlockedClassicMode = true;
        }

        public void SetHeartTime()
        {
            // Refills apply only below initialHearts. At or above it, neither hearts nor heartTime
            // changes.
            if (hearts < DorreRioConfigConfig.initialHearts)
            {
                if (string.IsNullOrEmpty(heartTime))
                {
                    heartTime = DateTime.Now.ToString();
                }
                else
                {
                    DateTime ltime = DateTime.Parse(heartTime);
                    // One hour before now; a timer older than this means at least one refill is
                    // due.
                    DateTime now = DateTime.Now.AddSeconds(-3600);

                    int value = DateTime.Compare(ltime, now);
                
                    if (value < 0)
                    {
                        // Moves the timer forward by exactly one hour rather than to now, so time
                        // already earned toward the next heart carries over.
                        heartTime = ltime.AddSeconds(3600).ToString();
                        hearts++;
                        
                        if (hearts < DorreRioConfigConfig.initialHearts)
                        {
                            // Repeats until the timer is less than an hour old or hearts reach
                            // initialHearts. Example: two hearts short with heartTime 2.5 hours
                            // old, the first pass moves it to 1.5 hours ago and the second to 0.5
                            // hours ago. Two hearts are added in total.
                            SetHeartTime();
                        }            
                    }
                }
            }
        }

        public void ChangeGameState(JSONObject paramJson)
        {
            // Changes the various values in the gamestate based on the values provided
            double gameMode = paramJson.GetNumber("gameMode");

            // These locals shadow the distance and gems fields, so this method never changes those
            // fields.
            double distance = paramJson.GetNumber("distance");
            double gems = paramJson.GetNumber("gems");
            double diamonds = paramJson.GetNumber("diamonds");
            double destruction = paramJson.GetNumber("destruction");
            JSONArray usedCards = paramJson.GetArray("usedCards");            
			
	        // Run score = distance × distanceScoreMultiplier + diamonds × diamondScoreMultiplier +
	        // destruction. For example, 100 × 2 + 10 × 5 + 30 = 280 with multipliers of 2 and 5.
	        double distanceScore = distance * DorreRioConfigConfig.distanceScoreMultiplier;
            double diamondScore = diamonds * DorreRioConfigConfig.diamondScoreMultiplier;

            bool highscore = false;
            
            var newScores = distanceScore + diamondScore + destruction;
            
            // Only classic mode (gameMode 0) can set a high score, and only when the run is
            // strictly greater than the stored score; a tie does not replace it.
            if (newScores > score && paramJson.GetNumber("gameMode") == 0)
            {
            	score = newScores;
                highScoreEquipments = usedCards;
                highscore = true;
            }
            // Qualified with the class name because the local newScores hides the static field.
            GameStateProvider.newScores = newScores;
            
            // Game mode 2 does not earn coins
            var coins = 0;
            if (gameMode != 2)
            {
                // Coins are the run score divided by diamondsPerCoin, capped at 1000 and truncated
                // to an int. For example, 25,000 / 10 = 2,500 becomes 1000, and 95 / 10 = 9.5
                // becomes 9.
                coins = (int) Math.Min(newScores / DorreRioConfigConfig.diamondsPerCoin, 1000);
                COINS += coins;
            }

            // Totals grow in every mode, including mode 2, which earns no coins.
            accumulatedScore += newScores;
            accumulatedDistance += distance;

            // Rebuilt on each call. The gems value is only echoed here and is not added to the
            // GEMS balance.
            gotJson = new JSONObject();
            gotJson.Add("diamondScore", diamondScore);
            gotJson.Add("distanceScore", distanceScore);
            gotJson.Add("destructionScore", destruction);

            gotJson.Add("score", newScores);
            gotJson.Add("coins", coins);
            gotJson.Add("gems", gems);
            gotJson.Add("diamonds", diamonds);
            gotJson.Add("distance", distance);
            gotJson.Add("destruction", destruction);

            gotJson.Add("highscore", highscore);

            gotJson.Add("accumulatedScore", accumulatedScore);
            gotJson.Add("accumulatedDistance", accumulatedDistance);

            var missionProgress = paramJson.GetNumber("missionProgress");
            // Any missionProgress of zero or more marks the user as no longer new. Negative values
            // leave the flag as it is.
            if (missionProgress >= 0) // Not a new user
            {
                isNewUser = false;
            }

            // Classic runs report distance, a run count and the score. Mode 1 reports only counts,
            // and other modes report nothing.
            if (gameMode == 0)
            {
                var opEventHandlerInstance = OpEventHandler.Instance;
                opEventHandlerInstance.updateProgress(OpEventDefine.ACC_DIST, distance);
                opEventHandlerInstance.updateProgress(OpEventDefine.TOP_DIST, distance);
                opEventHandlerInstance.updateProgress(OpEventDefine.COUNT_CLASSIC, 1);
                opEventHandlerInstance.updateProgress(OpEventDefine.TOP_CLASSIC, newScores);
            }
            // Story mode and missions use just count
            else if (gameMode == 1)
            {
                var opEventHandlerInstance = OpEventHandler.Instance;
                opEventHandlerInstance.updateProgress(OpEventDefine.COUNT_LEVEL, 1);
                opEventHandlerInstance.updateProgress(OpEventDefine.COUNT_MISSION, 1);
            }
            
            // Op-event progress is saved after every run, whether or not anything was reported.
            OpEventHandler.Instance.SaveOpEvents();
        }

        public void ChangeGameStateByPackName(string packName)
        {
            // An unknown pack name changes nothing.
            var localPricesData = DorreRioConfigManager.Instance.qqConfigPrices.pricesDict;

            if (localPricesData.ContainsKey(packName))
            {
                DorreRioConfigPrice pricePack = localPricesData[packName];

                // The price is taken from the currency named in the pack. A currency other than
                // GEMS or COINS deducts nothing.
                if (pricePack.currency.Equals("GEMS"))
                {
                    this.GEMS -= pricePack.price;
                }

                if (pricePack.currency.Equals("COINS"))
                {
                    this.COINS -= pricePack.price;
                }

                double coinsPerGem = DorreRioConfigConfig.coinsPerGem;

                // sweep coins to gems
                if (this.COINS < 0)
                {
                    int res = (int) (Math.Abs(this.COINS) / coinsPerGem);
                    this.GEMS -= res;
                    this.COINS = 0;
                }

                // Gems are floored at zero after the price and any coin sweep are taken.
                if (this.GEMS < 0)
                {
                    this.GEMS = 0;
                }
            }
        }

        public void ChangeGameStateByCoins(double amount)
        {
            // Negative amounts are allowed, but the balance is floored at zero rather than
            // rejected.
            COINS += amount;
            if (COINS < 0)
            {
                COINS = 0;
            }
        }

        public void ChangeGameStateByGem(double amount)
        {
            GEMS += amount;
            if (GEMS < 0)
            {
                GEMS = 0;
            }
        }

        public void ChangeGameStateByAvatar(JSONArray customIdentifiers)
        {
            // Each element must be an object with "part" and "skin". If a part appears more than
            // once, the last entry wins, and unknown parts are ignored.
            for (int i = 0; i < customIdentifiers.Length; i++)
            {
                JSONObject onePart = customIdentifiers[i].Obj;
                string part = onePart.GetString("part");
                string skin = onePart.GetString("skin");

                if (part.Equals("head"))
                {
                    head = skin;
                } else if (part.Equals("body"))
                {
                    body = skin;
                } else if (part.Equals("arms"))
                {
                    arms = skin;

                } else if (part.Equals("feet"))
                {
                    feet = skin;
                }
            }
        }

        public void ChangeGameStateByRevive(JSONObject paramJson)
        {
            // Only the gem cost in currencyUsed changes state; it goes through
            // ChangeGameStateByGem, so the balance floors at zero.
            double reviveCount = paramJson.GetNumber("reviveCount");
            JSONObject currencyUsed = paramJson.GetObject("currencyUsed");

            double gems = currencyUsed.GetNumber("GEMS");

            ChangeGameStateByGem(-gems);
        }

        public void ChangeGameStateByHeart(int count)
        {
            // Floors at zero but has no upper cap, and leaves the refill timer untouched.
            hearts = hearts + count;
            if (hearts < 0)
            {
                hearts = 0;
            }
        }

        public bool UpgraderCost(JSONObject costJson)
        {
            double lCoins = 0;
            double lGems = 0;

            // A missing currency key costs nothing.
            if (costJson.ContainsKey("COINS"))
            {
                lCoins = costJson.GetNumber("COINS");
            }
            if (costJson.ContainsKey("GEMS"))
            {
                lGems = costJson.GetNumber("GEMS");
            }

            COINS = COINS - lCoins;
            GEMS = GEMS - lGems;
            
            // All or nothing: if either balance would go below zero, both deductions are undone
            // and false is returned. Example: COINS 50 and a cost of 80 gives -30, so COINS goes
            // back to 50.
            if (COINS < 0 || GEMS < 0)
            {
                COINS = COINS + lCoins;
                GEMS = GEMS + lGems;

                return false;
            }
            else
            {
                return true;    
            }       
        }

        public void ChangeGameStateByHero(string heroId)
        {
            equippedCard = heroId;
        }

        public void ChangeGameStateByPurchaseType(string purchaseType)
        {
            // Types without a purchase definition, or with a null one, change nothing. A defined
            // type outside the three groups below also changes nothing.
            var localPurchaseDefs = DorreRioConfigManager.Instance.qqConfigPurshaseDefs.purchaseDefsDict;
            if (localPurchaseDefs.ContainsKey(purchaseType))
            {
                DorreRioConfigPurchaseDef pack = localPurchaseDefs[purchaseType];
                if (pack != null)
                {
                    if (purchaseType.Equals("coinsSmall") || purchaseType.Equals("coinsMedium") ||
                        purchaseType.Equals("coinsBig") ||
                        purchaseType.Equals("coinsHuge"))
                    {
                        var localPricesData = DorreRioConfigManager.Instance.qqConfigPrices.pricesDict;
                        if (localPricesData.ContainsKey(purchaseType))
                        {
                            DorreRioConfigPrice pricePack = localPricesData[purchaseType];
                            // Coin packs are paid in gems at the price from the prices table.
                            // Without a price entry, no coins are granted either.
                            this.GEMS -= pricePack.price;
                            this.COINS += pack.amount;
                        }
                    }
                    else if (purchaseType.Equals("gemSmall") || purchaseType.Equals("gemMedium") ||
                             purchaseType.Equals("gemBig") ||
                             purchaseType.Equals("gemHuge") || purchaseType.Equals("MonthCard") ||
                             purchaseType.Equals("unlockGame"))
                    {
                        // Each grant of gems is reported through DeliverIapGems, so a doubled
                        // first purchase is reported twice.
                        GEMS += pack.amount;
                        DeliverIapGems(pack);

                        if (purchaseType.Equals("MonthCard"))
                        {
                            var localPricesData = DorreRioConfigManager.Instance.qqConfigPrices.pricesDict;
                            if (localPricesData.ContainsKey(purchaseType))
                            {
                                DorreRioConfigPrice pricePack = localPricesData[purchaseType];
                                // MonthCard also charges its listed price in gems after granting
                                // the pack amount.
                                this.GEMS -= pricePack.price;
                            }
                        }

                        // The first purchase of a type grants the amount again. For example, a
                        // 60-gem pack yields 120. The flag is then cleared and saved, so later
                        // purchases of that type give the single amount.
                        if (DorreRioConfigManager.Instance.qqConfigPurshaseDefs.GetFirstPurchaseStateByType(
                            purchaseType))
                        {
                            GEMS += pack.amount;
                            DeliverIapGems(pack);
                            DorreRioConfigManager.Instance.qqConfigPurshaseDefs.ChangeFirstPurchaseStateByType(
                                purchaseType);
                            DorreRioConfigManager.Instance.qqConfigPurshaseDefs.SaveFisrtChargeState();
                        }
                    }
                    else if (purchaseType.Equals("energySmall") || purchaseType.Equals("energyMedium") ||
                             purchaseType.Equals("energyBig") ||
                             purchaseType.Equals("energyHuge"))
                    {
                        // Energy packs add hearts directly, with no cap and no change to
                        // heartTime.
                        hearts += pack.amount;

                        DeliverIapGems(pack);
                    }
                }
            }
        }

        private void DeliverIapGems(DorreRioConfigPurchaseDef lcpd)
        {
            // Reports the pack amount as accumulated charge and 1 toward first charge. Then it
            // saves op events immediately.
            var opEventHandlerInstance = OpEventHandler.Instance;
            opEventHandlerInstance.updateProgress(OpEventDefine.ACC_CHARGE, lcpd.amount);
            opEventHandlerInstance.updateProgress(OpEventDefine.FIRST_CHARGE, 1);
            
            if (lcpd.name.Equals("MonthCard"))
            {
                opEventHandlerInstance.updateProgress(OpEventDefine.MONTH_CARD, 0);
            }
            opEventHandlerInstance.SaveOpEvents();
        }

        public void EquipCustomizationByName(string customizationName)
        {
            // Unknown names and null entries return early. A category other than the four slots
            // also leaves every slot unchanged.
            var localCustomizationData = DorreRioConfigManager.Instance.qqConfigCustomizations.customizationsDict;
            if (!localCustomizationData.ContainsKey(customizationName))
            {
                return;
            }

            DorreRioConfigCustomization item = localCustomizationData[customizationName];
            if (item == null)
            {
                return;
            }

            string category = item.category;
            // Stores the customization name itself in the slot that matches the item's category.
            if (category.Equals("head"))
            {
                head = customizationName;
            }
            else if (category.Equals("body"))
            {
                body = customizationName;
            }
            else if (category.Equals("arms"))
            {
                arms = customizationName;
            }
            else if (category.Equals("feet"))
            {
                feet = customizationName;
            }
        }
    }
}

/*
 * Keeps per-player progress for configured operational events in a dictionary keyed by event id,
 * stored as a JSON array under the BoomPrefs key "opEventsServer" and loaded once by the lazily
 * created singleton. Game code feeds progress in through updateProgress, which matches events in
 * the DorreRio config by type string. Request handlers then read state or claim rewards by
 * comparing each element's access_time with the start of the current refresh period from
 * RefreshTimeStamp. Claims go through CommitOpEventReward, which applies coins, gems, hearts,
 * cards or consumables to the other storage singletons and saves them. Check-in and month-card
 * events have their own handlers with a seven-day streak and a 30-day counter. The general
 * handlers return a JSON string; the month-card ones put it into a DorreRioWWW's text.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;

/**
This script will help deal with opEvents(op events) data.
This is one part of event generation function.
*/

namespace Server.Functions
{
    public class OpEventHandler : BaseStorage
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the first access builds the handler from
        /// the saved prefs.
        /// </summary>
        private static OpEventHandler ms_this;
        /// <summary>
        /// Stored state per event id, with one entry for each event that has been touched; expired
        /// entries are kept and still saved.
        /// </summary>
        private Dictionary<double, OpEventElement> eventElementsDict;
		
        //some event id define
        private double FIRST_CHARGE_ID = 4000002;
        private double CHECK_IN_EVENT_ID = 5000001;
        private double MONTH_CARD_ID = 8000001;
		/// <summary>
		/// Worked: 86,400,000 × 10,000 = 864,000,000,000 ticks, since one DateTime tick is 100 ns;
		/// dividing a tick difference by this gives whole days, with the remainder dropped.
		/// </summary>
		private long ONE_DAY_MILLS = 86400000L * 10000;//86400000 is one day 10000 is DateTime ticks
		private static Dictionary<string, int> rq;
		private static Dictionary<string, int> rr;

        public OpEventHandler()
        {
            eventElementsDict = new Dictionary<double, OpEventElement>();

            // An absent or empty stored string leaves the dictionary empty.
            string jsonStr = BoomPrefs.GetString("opEventsServer");
            if (!string.IsNullOrEmpty(jsonStr))
            {
                JSONArray eventArray = JSONArray.Parse(jsonStr);

                for (int i = 0; i < eventArray.Length; i++)
                {
                    JSONObject eJson = eventArray[i].Obj;
                    OpEventElement element = new OpEventElement();
                    element.event_id = eJson.GetNumber("eventId");
                    element.progress = eJson.GetNumber("progress");
                    element.claim = eJson.GetBoolean("claimed");
                    element.expired = eJson.GetBoolean("expired");
                    element.access_time = eJson.GetString("access_time");
                    // A repeated eventId in the stored array makes Dictionary.Add throw, so each
                    // id must appear once.
                    eventElementsDict.Add(element.event_id, element);
                }
            }
        }

        /// <summary>
        /// Creates the handler on first use; every later call shares the same dictionary, so
        /// game-side updates and request handlers see one state.
        /// </summary>
        public static OpEventHandler Instance
        {
            get
            {
                if (ms_this == null)
                {
                    ms_this = new OpEventHandler();
                }
                return ms_this;
            }
        }

        public void SaveOpEvents()
        {
            // Serialises every element, expired ones included, and overwrites the whole stored
            // array.
            BoomPrefs.SetString("opEventsServer", this.GenerateJsonArray().ToString());
        }

        public JSONArray GenerateJsonArray()
        {
            JSONArray arr = new JSONArray();
            foreach (OpEventElement element in this.eventElementsDict.Values)
            {
                JSONObject eJson = element.GenerateJson();

                arr.Add(eJson);
            }

            return arr;
        }


        /// <summary>
        /// Lists the non-expired events for the client. An element whose id no longer appears in
        /// any config group is flagged expired here but is still included in this response, and is
        /// skipped from the next call on. The flag is not saved until another handler calls
        /// SaveOpEvents.
        /// </summary>
        public string OnOpeventGet()
        {
            JSONObject response = new JSONObject();

            JSONArray events = new JSONArray();
            foreach (KeyValuePair<double, OpEventElement> kvp1 in eventElementsDict)
            {
                if (kvp1.Value.expired)
                {
                    //skip expired event
                    continue;
                }

                OpEventElement element = kvp1.Value;

                //check
                DorreRioConfigEventGroup eventGroup = GetEventGroupById(element.event_id);
                if (eventGroup == null)
                {
                    element.expired = true;
                }

                events.Add(element.GenerateJson());
            }


            response.Add("events", events);

            return response.ToString();
        }

        /// <summary>
        /// Scans every group and every event inside it, and returns the first group holding an
        /// event with the given id, or null when none does; the cost grows with the total number of
        /// configured events.
        /// </summary>
        private DorreRioConfigEventGroup GetEventGroupById(double eventId)
        {
            DorreRioConfigEventGroups eventGroupMgr = DorreRioConfigManager.Instance.qqConfigEventGroups;
            Dictionary<double, DorreRioConfigEventGroup> qqEventGroupDict = eventGroupMgr.eventGroupsDict;
            foreach (KeyValuePair<double, DorreRioConfigEventGroup> kvp in qqEventGroupDict)
            {
                DorreRioConfigEventGroup qqEventGroupOne = kvp.Value;
                Dictionary<double, DorreRioConfigEvent> qqEvents = qqEventGroupOne.eventsDict;

                foreach (KeyValuePair<double, DorreRioConfigEvent> kvp2 in qqEvents)
                {
                    DorreRioConfigEvent qqEventOne = kvp2.Value;
                    if (qqEventOne.id == eventId)
                    {
                        return qqEventGroupOne;
                    }
                }
            }

            return null;
        }

        /*
         * for checkin event
         * */
        public string OnGetCheckin(JSONObject paramJson)
        {
            // Reports the seven-day check-in streak: chainCount is the day the next claim would
            // pay, and todayChecked says whether today's claim is done. Without a stored check-in
            // element the player is on day 1. Requires the check-in event group to exist in
            // config.
            JSONObject response = new JSONObject();

            if (this.eventElementsDict.ContainsKey(CHECK_IN_EVENT_ID))
            {
                OpEventElement container = this.eventElementsDict[CHECK_IN_EVENT_ID];

                //get config event group
                DorreRioConfigEventGroup eventGroup = DorreRioConfigManager.Instance.qqConfigEventGroups.GetEventGroupByEventId(CHECK_IN_EVENT_ID);


                //get inner refresh time
                string refreshTimeStr = RefreshTimeStamp(eventGroup.refreshTime);
                // The boundary is the latest reset, 05:00 for a "checkin" or "everyday" refresh;
                // an access before it means today's claim is still open.
                DateTime innerRefreshTime = DateTime.Parse(refreshTimeStr);

                DateTime accessTime = DateTime.Parse(container.access_time);

                if (accessTime < innerRefreshTime)
                {
					long debugTime = innerRefreshTime.Ticks - accessTime.Ticks;
					// Whole days between the last claim and the boundary, truncated. Example: a
					// last claim yesterday at 20:00 against a 05:00 boundary today is 9 hours, so
					// 0 days and the streak holds; two days ago at 20:00 gives 1 day, a missed
					// day.
					int daysIntervalFromLatestAccess = (int)(debugTime / ONE_DAY_MILLS);
					// A missed day restarts the streak at day 1; this reset stays in memory only
					// until a later SaveOpEvents.
					if(daysIntervalFromLatestAccess >= 1 )
						container.progress = 1;
					if(daysIntervalFromLatestAccess >= 1 )
						response.Add("chainCount", 1);
					else
						response.Add("chainCount", container.progress);
					
                    response.Add("todayChecked", false);
                }
                else
                {
                    // After the day-7 claim, OnClaimCheckinReward wraps progress to 1, so progress
                    // 1 in this already-checked branch means the week just finished and is
                    // reported as 8.
                    response.Add("chainCount", (container.progress == 1 ? 8 : container.progress));
                    response.Add("todayChecked", true);
                }
            }
            else
            {
                response.Add("chainCount", 1);
                response.Add("todayChecked", false);
            }

            return response.ToString();
        }

        /// <summary>
        /// Claims the check-in reward for the current streak day and moves the streak forward.
        /// doubleReward applies only to an existing streak; the very first claim always pays day 1
        /// once. Every path appends the visible event list and the game state, and saves the
        /// events.
        /// </summary>
        public string OnClaimCheckinReward(JSONObject paramJson)
        {
            bool doubleReward = paramJson.GetBoolean("doubleReward");

            JSONObject response = new JSONObject();
			OpEventElement container = null;
			if(eventElementsDict.ContainsKey(CHECK_IN_EVENT_ID))
			{
				container = this.eventElementsDict[CHECK_IN_EVENT_ID];
			}
			// Fetched before the branches because both the first-claim path and the streak path
			// pay from its rewardList.
			DorreRioConfigEvent eventInstance = DorreRioConfigManager.Instance.qqConfigEventGroups.GetEventByEventId(CHECK_IN_EVENT_ID);

            if (container == null)
            {
                response.Add("result", "claim successfully");
                CommitCheckinReward(1, eventInstance, response, false);

                // The first claim counts as day 1, so the stored element starts at progress 2, the
                // next day to pay. Its access time is now, so a second claim today gets "claimed
                // already".
                container = new OpEventElement();
                container.event_id = CHECK_IN_EVENT_ID;
                container.progress = 2;
                container.claim = true;
                container.expired = false;
                container.access_time = DateTime.Now.ToString();

                this.eventElementsDict.Add(CHECK_IN_EVENT_ID, container);
            }
            else
            {
                if (container.expired)
                {
                    response.Add("result", "invalid event");
                }
                else if (DateTime.Parse(container.access_time) >= DateTime.Parse(RefreshTimeStamp(DorreRioConfigManager.Instance.qqConfigEventGroups.GetEventGroupByEventId(CHECK_IN_EVENT_ID).refreshTime)))
                {
                    // An access time at or after the current refresh boundary means today's day
                    // was already paid.
                    response.Add("result", "claimed already");
                }
                else
                {
                    //commit reward
                    CommitCheckinReward((int)container.progress, eventInstance, response, doubleReward);

                    //update
                    container.progress++;

                    // Progress is the next day to pay; after day 7 is paid it becomes 8 and wraps
                    // to 1, starting a new week. Missed days are not checked here: the reset to
                    // day 1 happens only in OnGetCheckin, so this pays whatever day that left.
                    if (container.progress >7)
                    {
                        container.progress = 1;
                    }

                    // Marks today as claimed for the next boundary comparison.
                    container.access_time = DateTime.Now.ToString();
                }
            }
			//Insert
			response.Add ("opEvents", GetOpEventListWithoutCheck());
			response.Add ("gameState", GameStateProvider.Instance.GenerateJsonObject());
            this.SaveOpEvents();
            return response.ToString();
        }

        /// <summary>
        /// Like OnOpeventGet but without the config lookup, and each entry carries only eventId,
        /// progress and claimed, leaving out expired and access_time.
        /// </summary>
        private JSONArray GetOpEventListWithoutCheck()
        {
            JSONArray events = new JSONArray();
            foreach (KeyValuePair<double, OpEventElement> kvp1 in eventElementsDict)
            {
                OpEventElement element = kvp1.Value;
                if (element.expired)
                {
                    //skip expired event
                    continue;
                }

                JSONObject eventObj = new JSONObject();
                eventObj.Add("eventId", element.event_id);
                eventObj.Add("progress", element.progress);
                eventObj.Add("claimed", element.claim);

                events.Add(eventObj);
            }
            return events;
        }

        /// <summary>
        /// Pays the reward for a 1-based streak day from the event's rewardList; for example, day 3
        /// pays rewards[2]. A day of 0 or beyond the list pays nothing and adds nothing to the
        /// response. Card rewards add the new cards and the full card list; consumable rewards add
        /// the owned consumables.
        /// </summary>
        private void CommitCheckinReward(int day, DorreRioConfigEvent qqEvent, JSONObject checkinRewardResponse, bool doubleReward = false)
        {
            List<QQBaseReward> rewards = qqEvent.rewardList;

            if (day > 0 && day <= rewards.Count)
            {
                QQBaseReward tmp = rewards[day - 1];
				QQMissionReward missionReward = CommitOpEventReward(tmp, doubleReward);

				// CommitOpEventReward reports both CARDS and rareOrEpicCard rewards as "cards".
				if (missionReward.Type == "cards")
				{
					checkinRewardResponse.Add("newCards",missionReward.GetCards());

					checkinRewardResponse.Add("cards", CardStorage.Instance.GenerateJsonArray());
				}
				else if(missionReward.Type.Equals("cardBoostConsumable") || missionReward.Type.Equals("missionBoostConsumable")||
						missionReward.Type.Equals("magnetBoostConsumable")|| missionReward.Type.Equals("dashBoostConsumable") ||
						missionReward.Type.Equals("powerupBoostConsumable"))
				{
					ConsumableStorage css = ConsumableStorage.Instance;
					checkinRewardResponse.Add("ownedConsumables",css.GenerateJsonArray());

				}
            }
        }


        /// <summary>
        /// Applies one configured reward to the player's stores and returns what was given, using
        /// lower-case client type names for cards and hearts. rate is 2 when doubled: currency and
        /// consumable amounts are multiplied by it, while card rewards give rate copies and ignore
        /// the configured amount. All three stores are saved afterwards, whichever branch ran.
        /// </summary>
        QQMissionReward CommitOpEventReward(QQBaseReward br, bool doubleReward = false)
        {
            //set default result
            QQMissionReward reward = new QQMissionReward();
            reward.Amount = br.Amount;
            int rate = doubleReward ? 2 : 1;

            switch (br.Type)
            {
                case "COINS":
                    reward.Type = "COINS";
                    GameStateProvider.Instance.ChangeGameStateByCoins(rate * br.Amount);
                    break;
                case "GEMS":
                    reward.Type = "GEMS";
                    GameStateProvider.Instance.ChangeGameStateByGem(rate * br.Amount);
                    break;
                case "CARDS":
                    reward.Type = "cards";
                    reward.CardID = br.Id;
                    // Amount is overwritten with the copy count, 1 or 2.
                    reward.Amount = rate;
                    CardStorage.Instance.AddCard(br.Id,(double) rate);
                    break;
                case "magnetBoostConsumable":
                    reward.Type = "magnetBoostConsumable";
                    // reward.Amount still holds br.Amount here, so this adds rate × the configured
                    // amount.
                    ConsumableStorage.Instance.AddConsumables(reward.Type, rate * reward.Amount);
                    break;

                case "dashBoostConsumable":
                    reward.Type = "dashBoostConsumable";
                    ConsumableStorage.Instance.AddConsumables(reward.Type, rate * reward.Amount);
                    break;
                case "HEARTS":
                    reward.Type = "hearts";
                    GameStateProvider.Instance.ChangeGameStateByHeart(rate * (int)br.Amount);
                    break;
                case "month_card":
                        reward.Type = "month_card";
                    // A month_card reward is paid as gems.
                    GameStateProvider.Instance.ChangeGameStateByGem(rate * br.Amount);
                        break;
                case "rareOrEpicCard":
                    reward.Type = "rareOrEpicCard";
                    DorreRioConfigCard card = null;
                    System.Random r = new System.Random();
                    // Next(0,10) returns 0 through 9, so 5–9 picks an "e" pack card and 0–4 an "r"
                    // one, an even split.
                    float rm = (float)r.Next(0,10);
                    if (rm >= 5)
                    {

                        card = CardStorage.Instance.GetOnePackCardByType("e");

                        reward.CardID = card.id;
                    }
                    else
                    {
                        card = CardStorage.Instance.GetOnePackCardByType("r");

                        reward.CardID = card.id;
                    }
                    // Reported as plain cards so the claim handlers list the card ID under
                    // newCards.
                    reward.Type = "cards";
                    reward.Amount = rate;
                    CardStorage.Instance.AddCard(card.id, (double)rate);


                    break;

                default:
                    // An unknown type is reported as coins with the configured amount, but nothing
                    // is added to the game state.
                    reward.Type = "COINS";
                    break;
            }
            //in case change money and write server data.
            ConsumableStorage.Instance.SaveConsumables();
            GameStateProvider.Instance.SaveGameStates();
            CardStorage.Instance.SaveCardState();

            return reward;
        }

        /// <summary>
        /// Feeds a game action into every configured event, across all groups, whose type string
        /// matches the action, so one action can update several events. Changes stay in memory
        /// until a handler calls SaveOpEvents.
        /// </summary>
        public void updateProgress(OpEventDefine opEventDefine, double value)
        {
            string type = this.GetEventDefine(opEventDefine);

            Dictionary<double, DorreRioConfigEventGroup> qqEventGroupDict = DorreRioConfigManager.Instance.qqConfigEventGroups.eventGroupsDict;
            foreach (KeyValuePair<double, DorreRioConfigEventGroup> kvp in qqEventGroupDict)
            {
                Dictionary<double, DorreRioConfigEvent> qqEvents = kvp.Value.eventsDict;
                foreach (KeyValuePair<double, DorreRioConfigEvent> kvp2 in qqEvents)
                {
                    //check each subquest, if type matches, do change
                    DorreRioConfigEvent qqEventOne = kvp2.Value;
                    if (type.Equals(qqEventOne.type))
                    {
                        //find and update
                        OpEventElement container = null;
                        if (this.eventElementsDict.ContainsKey(qqEventOne.id))
                        {
                            container = this.eventElementsDict[qqEventOne.id];
                            // An expired month card is zeroed but keeps its expired flag.
                            if (qqEventOne.type.Equals("month_card") && container.expired)
                            {
                                container.progress = 0;
                            }
                            else if (qqEventOne.type.IndexOf("best_") >= 0)
                            {
                                // "best_" types keep the highest value seen instead of summing;
                                // for example, stored 1200 and value 900 stays 1200.
                                container.progress = (container.progress < value) ? value : container.progress;
                            }
                            else
                            {
                                // Counting types add up: stored 3 plus value 2 gives 5.
                                container.progress += value;
                            }
                            // Refreshing access_time marks the progress as belonging to the
                            // current refresh period, which OnClaimReward checks.
                            container.access_time = DateTime.Now.ToString();

                            this.eventElementsDict[qqEventOne.id] = container;
                        }
                        else
                        {
                            container = new OpEventElement();
                            container.event_id = qqEventOne.id;
                            container.progress = value;
                            container.claim = false;
                            container.expired = false;
                            if (qqEventOne.type.Equals("month_card"))
                            {
                                // A new month card is dated one day back so that, with an everyday
                                // refresh, its access falls before the current boundary and
                                // OnGetMonthCard shows the purchase day as not yet claimed.
                                container.access_time = DateTime.Now.AddDays(-1).ToString();
                            }
                            else
                            {
                                container.access_time = DateTime.Now.ToString();
                            }


                            this.eventElementsDict.Add(container.event_id, container);
                        }


                    }
                }
            }
        }

        /// <summary>
        /// Maps an action to the type string used by config events. An enum value with no case
        /// gives an empty string, which matches only events whose type is empty.
        /// </summary>
        private string GetEventDefine(OpEventDefine opEventDefine)
        {
            string type = string.Empty;
            switch (opEventDefine)
            {
                case OpEventDefine.COUNT_MISSION:
                    type = "mission";
                    break;
                case OpEventDefine.COUNT_LEVEL:
                    type = "level";
                    break;
                case OpEventDefine.ACC_DIST:
                    type = "dist";
                    break;
                case OpEventDefine.TOP_DIST:
                    type = "best_dist";
                    break;
                case OpEventDefine.COUNT_CLASSIC:
                    type = "classic";
                    break;
                case OpEventDefine.TOP_CLASSIC:
                    type = "best_classic";
                    break;
                case OpEventDefine.BUY_CARD:
                    type = "card_buy";
                    break;
                case OpEventDefine.UPG_CARD:
                    type = "card_upgrade";
                    break;
                case OpEventDefine.ACC_CHARGE:
                    type = "charge";
                    break;
                case OpEventDefine.FIRST_CHARGE:
                    type = "first_charge";
                    break;
                case OpEventDefine.CHECK_IN:
                    type = "check_in";
                    break;
                case OpEventDefine.MONTH_CARD:
                    type = "month_card";
                    break;
            }
            return type;
        }

        /// <summary>
        /// Returns the stored first-charge element, or null if no first-charge progress was ever
        /// recorded.
        /// </summary>
        public OpEventElement GetFirstChargeEntry()
        {
            if (this.eventElementsDict.ContainsKey(FIRST_CHARGE_ID))
            {
                OpEventElement container = this.eventElementsDict[FIRST_CHARGE_ID];
                return container;
            }
            else
                return null;
        }

        /// <summary>
        /// Claims a generic event by eventId. The event must be stored, still in config, unclaimed,
        /// updated since the current refresh boundary, and at or above the configured target value.
        /// Success pays every reward in the list once, without doubling. Events are saved and the
        /// game state is returned on every path.
        /// </summary>
        public string OnClaimReward(JSONObject paramJson)
        {
            JSONObject response = new JSONObject();
            double rewardId = paramJson.GetNumber("eventId");
            if (!eventElementsDict.ContainsKey(rewardId))
            {
                response.Add("result", "invalid event");
            }
            else
            {
                OpEventElement container = eventElementsDict[rewardId];
                DorreRioConfigEventGroup eventGroup = DorreRioConfigManager.Instance.qqConfigEventGroups.GetEventGroupByEventId(rewardId);
                if (eventGroup == null)
                {
                    response.Add("result", "invalid event");
                }
                else
                {
                    if (container.claim)
                    {
                        response.Add("result", "claimed already");
                    }
                    else
                    {
                        //get inner refresh time
                        string refreshTimeStr = RefreshTimeStamp(eventGroup.refreshTime);
                        DateTime innerRefreshTime = DateTime.Parse(refreshTimeStr);

                        DateTime accessTime = DateTime.Parse(container.access_time);

                        // Progress last touched before the boundary belongs to an earlier period
                        // and is discarded. Example: with an everyday refresh, progress recorded
                        // yesterday at 20:00 and claimed at 09:00 falls before today's 05:00
                        // boundary and is reset to 0.
                        if (accessTime < innerRefreshTime)
                        {
                            response.Add("result", "not complete");
                            container.progress = 0;
                        }
                        else
                        {
                            DorreRioConfigEvent eventInstance = eventGroup.eventsDict[rewardId];

                            if (container.progress < eventInstance.value)
                            {
                                response.Add("result", "not complete");
                            }
                            else
                            {
                                response.Add("result", "claim successfully");

                                // Nothing in this class sets claim back to false on an existing
                                // entry, so each such event pays at most once.
                                container.claim = true;

                                List<string> cards = null;
                                bool tryGetConsumables = false;
                                // Card IDs are gathered across all rewards so that newCards lists
                                // every card granted by this claim.
                                foreach (QQBaseReward br in eventInstance.rewardList)
                                {
                                    QQMissionReward missionReward = CommitOpEventReward(br);
                                    if (missionReward.Type.Equals("cards"))
                                    {
                                        if (cards == null)
                                        {
                                            cards = new List<string>();
                                        }
                                        cards.Add(missionReward.CardID);
                                    }
                                    else if (missionReward.Type.Equals("cardBoostConsumable") || missionReward.Type.Equals("missionBoostConsumable") ||
                                    missionReward.Type.Equals("magnetBoostConsumable") || missionReward.Type.Equals("dashBoostConsumable") ||
                                    missionReward.Type.Equals("powerupBoostConsumable"))
                                    {
                                        tryGetConsumables = true;
                                    }
                                }

                                if (cards != null)
                                {
                                    JSONArray ja = new JSONArray();
                                    for (int i = 0; i < cards.Count; i++)
                                    {
                                        ja.Add(cards[i]);
                                    }
                                    response.Add("newCards", ja);
                                    response.Add("cards", CardStorage.Instance.GenerateJsonArray());
                                }

                                if (tryGetConsumables)
                                {
                                    response.Add("ownedConsumables", ConsumableStorage.Instance.GenerateJsonArray());
                                }

                            }

                        }


                    }
                }
            }
            SaveOpEvents();
            response.Add("gameState", GameStateProvider.Instance.GenerateJsonObject());

            return response.ToString();
        }

        /// <summary>
        /// Returns, as a local DateTime string, the start of the current refresh period; callers
        /// parse it back and compare it with an element's access_time. Dates are built from the 1st
        /// of the month plus day-1 days, so a day of 0 or below rolls into the previous month.
        /// Unknown types return the current time.
        /// </summary>
        public string RefreshTimeStamp(string refreshType)
        {
            int year = DateTime.Now.Year;
            int month = DateTime.Now.Month;
            int day = 0;
            int hour = 0;
            string result = DateTime.Now.ToString();
            switch (refreshType)
            {
                case "sunday":
                    DayOfWeek currentDay = DateTime.Now.DayOfWeek;
                    if (currentDay != DayOfWeek.Sunday)
                    {
                        // Example: on Wednesday the 10th, DayOfWeek is 3, so day is 7 and the
                        // result is the 1st plus 6 days, Sunday the 7th at 05:00.
                        day = DateTime.Now.Day - (int)currentDay;
                        hour = 5;
                    }
                    else
                    {
                        // Before 05:00 on a Sunday the week has not reset yet, so the boundary is
                        // the previous Sunday.
                        day = DateTime.Now.Hour < 5 ? DateTime.Now.Day - 7 : DateTime.Now.Day;
                        hour = 5;
                    }

                    result = new DateTime(year, month, 1, hour, 0, 0).AddDays(day - 1).ToString();
                    break;
                case "checkin":
                case "everyday":
                    day = DateTime.Now.Day;
                    // Before 05:00 the day counts as the previous one. Example: at 03:00 on the
                    // 1st, day becomes 0 and the result is the last day of the previous month at
                    // 05:00.
                    if (DateTime.Now.Hour < 5)
                    {
                        day--;
                    }
                    hour = 5;
                    result = new DateTime(year, month, 1, hour, 0, 0).AddDays(day - 1).ToString();
                    break;
                case "never":
                    // "never" puts the boundary one day before now, so only an access within the
                    // last 24 hours counts as current.
                    DateTime temp = DateTime.Now.AddDays(-1);
                    result = temp.ToString();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reports status for a 30-day month card whose progress counts claimed days, and writes it
        /// into a fresh DorreRioWWW's text. No state is changed or saved.
        /// </summary>
        public void OnGetMonthCard(JSONObject paramJson, out DorreRioWWW response)
        {
            response = new DorreRioWWW();
            JSONObject responseJson = new JSONObject();
            if (!eventElementsDict.ContainsKey(MONTH_CARD_ID))
            {
                responseJson.Add("error", new JSONObject { { "code", "NotYetBuyMonthCard" } });
            }
            else
            {
                OpEventElement container = eventElementsDict[MONTH_CARD_ID];
                DorreRioConfigEventGroup eventGroup = DorreRioConfigManager.Instance.qqConfigEventGroups.GetEventGroupByEventId(MONTH_CARD_ID);
                if (eventGroup == null)
                {
                    responseJson.Add("result", "invalid event");
                }
                else
                {
                    string refreshTimeStr = RefreshTimeStamp(eventGroup.refreshTime);
                    DateTime innerRefreshTime = DateTime.Parse(refreshTimeStr);

                    DateTime accessTime = DateTime.Parse(container.access_time);
                    if (accessTime < innerRefreshTime)
                    {
						long debugTime = innerRefreshTime.Ticks - accessTime.Ticks;

						// Whole days from the last claim to the boundary, truncated, and each such
						// day counts as used. Example: progress 10 with the last claim 3 days
						// before the boundary gives 30 - (10 + 3) = 17 days left.
						int daysIntervalFromBuyToAccess = (int)(debugTime / ONE_DAY_MILLS);
						
						int leftDays = 30 - ((int)container.progress + daysIntervalFromBuyToAccess);

                        // At zero or below the card is shown as gone, with todayClaimed true so
                        // nothing is offered.
                        if (leftDays <= 0)
                        {
                            responseJson.Add("haveMonthCard", false);
                            responseJson.Add("todayClaimed", true);
                        }
                        else
                        {
                            responseJson.Add("haveMonthCard", true);
                            responseJson.Add("todayClaimed", false);
                        }

                        responseJson.Add("leftDays", leftDays);
                    }
                    else
                    {
                        responseJson.Add("haveMonthCard", true);
                        responseJson.Add("todayClaimed", true);
                        // Already claimed today, so the remaining count is just the unclaimed
                        // days.
                        responseJson.Add("leftDays", (30 - container.progress));
                    }
                }
            }
            response.text = responseJson.ToString();
        }

        /// <summary>
        /// Pays the month card's daily gems from the first entry of rewardList, never doubled, then
        /// counts the day.
        /// </summary>
        public void OnClaimMonthCard(JSONObject paramJson, out DorreRioWWW response)
        {
            response = new DorreRioWWW();
            JSONObject responseJson = new JSONObject();
            if (!eventElementsDict.ContainsKey(MONTH_CARD_ID))
            {
                responseJson.Add("error", new JSONObject { { "code", "NotYetBuyMonthCard" } });
            }
            else
            {
                OpEventElement container = eventElementsDict[MONTH_CARD_ID];
                if (container.expired)
                {
                    responseJson.Add("result", "invalid event");
                }
                else
                {
                    DorreRioConfigEventGroup eventGroup = DorreRioConfigManager.Instance.qqConfigEventGroups.GetEventGroupByEventId(MONTH_CARD_ID);
                    if (eventGroup == null)
                    {
                        responseJson.Add("result", "invalid event");
                        // A card whose config group is gone is expired for good.
                        container.expired = true;
                    }
                    else
                    {
                        DorreRioConfigEvent qqConfigEvent = eventGroup.eventsDict[MONTH_CARD_ID];
                        List<QQBaseReward> qqBaseRewards = qqConfigEvent.rewardList;

                        QQBaseReward qqBaseReward = qqBaseRewards[0];

                        GameStateProvider gsp = GameStateProvider.Instance;
                        gsp.ChangeGameStateByGem(qqBaseReward.Amount);
                        gsp.SaveGameStates();
                        responseJson.Add("gameState", gsp.GenerateJsonObject());


                        container.progress++;

                        // The card expires exactly when the 30th claim is counted.
                        if (container.progress == 30)
                        {
                            container.expired = true;
                        }
                        container.access_time = DateTime.Now.ToString();

                    }
                }
                eventElementsDict[MONTH_CARD_ID] = container;
            }
            response.text = responseJson.ToString();
            // Saved on every path, including the not-yet-bought error.
            SaveOpEvents();
        }
    }
}

/*
 * Keeps achievement records keyed by name, each holding a claimed flag and a numeric progress,
 * loaded once from the "achievementsServer" preference when the lazily created singleton is first
 * read. Progress updates arrive as JSON arrays of achievementId and progressToSet pairs, are
 * merged into the dictionary, and the whole dictionary is reserialized and written back. A claim
 * marks one record claimed, looks up a reward under the same name in the config manager, credits
 * that amount through the game state provider, saves both stores and returns them together as one
 * JSON string.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
namespace Server.Functions
{
	/// <summary>
	/// achievement handler
	/// achievement data struct in server
	/// </summary>

	public class AchievementHandler:BaseStorage
	{
		/// <summary>
		/// Created on the first read of Instance and reused after that.
		/// </summary>
		static AchievementHandler ms_this;
		public Dictionary<string,DorreRioServerAchievementData> achievementsDict;
		/// <summary>
		/// Holds the array most recently built by GenerateJsonArray.
		/// </summary>
		JSONArray achievementJson;

		public AchievementHandler()
		{
			achievementsDict = new Dictionary<string, DorreRioServerAchievementData>();
			string achievementString = BoomPrefs.GetString("achievementsServer");
			// A missing or empty preference leaves the dictionary empty.
			if(!string.IsNullOrEmpty(achievementString))
			{
				//local is not empty
				//get local achievement list and copy to current list
				JSONArray jsonArray = JSONArray.Parse(achievementString);
				for (int i = 0; i < jsonArray.Length; i++)
				{
					JSONObject temp = jsonArray[i].Obj;
					var tempMission = new DorreRioServerAchievementData();
					tempMission.achievement_name = temp.GetString("achievement_name");
					tempMission.claimed = temp.GetBoolean("claimed");
					tempMission.progress = temp.GetNumber("progress");
					// Add throws if the stored array repeats a name.
					achievementsDict.Add(tempMission.achievement_name, tempMission);
				}
			}

			
		}

		public static AchievementHandler Instance{
			get{
				if(ms_this == null)
				{
					ms_this = new AchievementHandler();
				}
				return ms_this;
			}
		}
		#region save load
		public void SaveAchievements()
		{

			BoomPrefs.SetString("achievementsServer", GenerateJsonArray().ToString());
		}

        public JSONArray GenerateJsonArray()
        {
            // A new array is built on each call, so repeated saves do not pile up old entries.
            achievementJson = new JSONArray();
            foreach (var kv in achievementsDict)
            {
                var temp = new JSONObject();
                var value = kv.Value;
                temp.Add("progress", value.progress);
                temp.Add("claimed", value.claimed);
                temp.Add("achievement_name", value.achievement_name);
                achievementJson.Add(temp);
            }
            return achievementJson;
        }
		#endregion

		#region Modify achievement data
		public void ChangeAchievements(JSONArray progresslist)
		{
			for (int i = 0; i < progresslist.Length; i++) 
			{
				JSONObject temp = progresslist[i].Obj;
				string achievementIdToSet = temp.GetString("achievementId");
				double progressToSet = temp.GetNumber("progressToSet");

				DorreRioServerAchievementData singleAchievementData = null;
				// A known id has its progress changed in place; an unknown id gets a new record
				// named after that id.
				if(achievementsDict.ContainsKey(achievementIdToSet))
				{
					singleAchievementData = achievementsDict[achievementIdToSet];
					//need change progress
					singleAchievementData.ChangeProgress(progressToSet);
					achievementsDict[achievementIdToSet] = singleAchievementData;
				}else
				{
					singleAchievementData = new DorreRioServerAchievementData();
					singleAchievementData.achievement_name = achievementIdToSet;
					singleAchievementData.ChangeProgress(progressToSet);
					achievementsDict.Add(achievementIdToSet, singleAchievementData);
				}
				
			}
		}

        /// <summary>
        /// claim achievement
        /// 领取成就奖励时该方法会被调用，领取逻辑便在这里实现
        /// </summary>
		public DorreRioConfigReward ClaimAchievement(string achievName)
		{
            DorreRioServerAchievementData singleAchievementData = achievementsDict.ContainsKey(achievName) ? achievementsDict[achievName] : null;
            // A missing or already claimed name returns null and changes nothing, so a second
            // claim yields no reward.
            if (singleAchievementData == null || singleAchievementData.claimed)
            {
                return null;
            }
            // The flag is set before the reward lookup, so an achievement with no configured
            // reward is still marked claimed and returns null.
            singleAchievementData.claimed = true;
			achievementsDict[achievName] = singleAchievementData;
			//reward gem :D
			var rewardsDict = DorreRioConfigManager.Instance.qqConfigRewards.rewardsDict;
			if (rewardsDict.ContainsKey(achievName))
			{
				var reward = rewardsDict[achievName];
				return reward;
			}
			return null;
		}


		#endregion

		#region triggerEvents
		public void OnAchievementUpdateProgress(JSONArray progresslist)
		{
			// Merging comes before saving, so the stored string holds the updated progress.
			ChangeAchievements(progresslist);
			SaveAchievements();
		}
        /// <summary>
        /// call when trigger a single achiev
        /// 点击成就按钮，领取成就奖杯时调用该方法
        /// </summary>
		public string OnAchievementClaim(JSONArray achieveNameArray)
		{
			// Only the first name is used; an empty array returns an empty string and nothing is
			// saved.
			if (achieveNameArray.Length <= 0)
				return string.Empty;
			string achieveName = achieveNameArray[0].Str;
			var reward = ClaimAchievement(achieveName);
			// Achievements and game state are saved even when no reward was granted.
			SaveAchievements();
			var gameState = GameStateProvider.Instance;
			if (reward != null)
				gameState.ChangeGameStateByGem(reward.rewardAmount);
			gameState.SaveGameStates();
			var allGameStates = new JSONObject();
			allGameStates.Add("gameState", gameState.GenerateJsonObject());

			allGameStates.Add("achievements", GenerateJsonArray());
			// The result has the shape {"gameState": {...}, "achievements": [...]}.
			return allGameStates.ToString();
		}
		#endregion
	}
}

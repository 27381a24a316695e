/*
 * Keeps the player's mission state in a lazily created shared instance. The constructor restores
 * the indexes, the current missions and the rewards from a JSON string in BoomPrefs, and
 * SaveMissionStates writes the JSON from GenerateJsonObject back under the same key.
 * ChangeMissionStatus does the main work: for a reached mission number it may move the lock window
 * forward, rebuilds the mission list (tutorial missions up to 5, otherwise seeded random picks
 * from config tables), computes the rewards and records the new missionIndex. Changes stay in
 * memory until SaveMissionStates runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Net.NetworkInformation;
using Boomlagoon.JSON;


namespace Server.Functions
{
    public class MissionHandler : BaseStorage
    {
        /// <summary>
        /// Backing field of Instance, created on first access and never cleared in this class.
        /// </summary>
        private static MissionHandler ms_this;

        public double missionIndex; // exclusivamente local, dice cual es la ultima (en la que estas) mision hecha
        /// <summary>
        /// First mission number of the five-mission block that the progress falls in, e.g. progress
        /// 13 gives 10. It is also part of the random seed for that block.
        /// </summary>
        public double packStartIndex;
        /// <summary>
        /// Lock window: missionLockIndex is its first mission, missionLastLockIndex its last, and
        /// missionUnlockValue the score needed. These defaults remain only when the saved state
        /// lacks the keys and no unlock has happened.
        /// </summary>
        public double missionLockIndex = 26d;
        public double missionLastLockIndex = 50d; // A la mision a la que tiene que llegar para poder desbloquear la siguiente mision
        public double missionUnlockValue = 25000d;

        public string bonusDeadline;
        public double unlockedScores; // Puntuacion alcanzada para poder desbloquear la siguiente mision
        /// <summary>
        /// Incremented each time ChangeMissionStatus handles a bonus mission that reaches the
        /// reward step. Nothing here resets it.
        /// </summary>
        double consecutiveBonusMissions; // Num misiones bonus consecutivas.

        /// <summary>
        /// Last parsed or generated state object; GenerateJsonObject replaces it on each call.
        /// </summary>
        JSONObject missionStateJson;

        /// <summary>
        /// Config entry of the last reward granted. It becomes null when ChangeMissionStatus
        /// returns before computing rewards.
        /// </summary>
        public QQMissionReward rewardData;
        public List<DorreRioServerMissionData> missionDatas;
        /// <summary>
        /// Missions and rewards are kept as JSON so they can be stored and reloaded as they are. An
        /// empty currentMissions is what lets CreateMissionStatus build a list.
        /// </summary>
        JSONArray currentMissions;
        JSONArray rewards;

        public MissionHandler()
        {
            missionDatas = new List<DorreRioServerMissionData>();

            currentMissions = new JSONArray();
            rewards = new JSONArray();

            // A missing or empty saved state leaves every field at its default, with empty mission
            // and reward arrays.
            string missionStatusServer = BoomPrefs.GetString("missionStatusServer");

            if (!string.IsNullOrEmpty(missionStatusServer)) // Obtener el estado de las misiones
            {
                missionStateJson = JSONObject.Parse(missionStatusServer);

                // Each key is read only if present, so state saved with fewer keys still loads and
                // the absent fields keep their defaults.
                if (missionStateJson.ContainsKey("missionIndex"))
                {
                    this.missionIndex = missionStateJson.GetNumber("missionIndex");
                }

                if (missionStateJson.ContainsKey("packStartIndex"))
                {
                    this.packStartIndex = missionStateJson.GetNumber("packStartIndex");
                }

                if (missionStateJson.ContainsKey("missionLockIndex"))
                {
                    this.missionLockIndex = missionStateJson.GetNumber("missionLockIndex");
                }

                if (missionStateJson.ContainsKey("missionLastLockIndex"))
                {
                    this.missionLastLockIndex = missionStateJson.GetNumber("missionLastLockIndex");
                }

                if (missionStateJson.ContainsKey("missionUnlockValue"))
                {
                    this.missionUnlockValue = missionStateJson.GetNumber("missionUnlockValue");
                }

                if (missionStateJson.ContainsKey("currentMissions"))
                {
                    this.currentMissions = missionStateJson.GetArray("currentMissions");
                }

                if (missionStateJson.ContainsKey("consecutiveBonusMissions"))
                {
                    this.consecutiveBonusMissions = missionStateJson.GetNumber("consecutiveBonusMissions");
                }

                if (missionStateJson.ContainsKey("rewards"))
                {
                    this.rewards = missionStateJson.GetArray("rewards");
                }
            }
        }

        /// <summary>
        /// Creates the handler on first access, which also loads the saved state.
        /// </summary>
        public static MissionHandler Instance
        {
            get
            {
                if (MissionHandler.ms_this == null)
                {
                    MissionHandler.ms_this = new MissionHandler();
                }

                return MissionHandler.ms_this;
            }
        }


        /// <summary>
        /// The string written here is what the constructor parses the next time a handler is
        /// created.
        /// </summary>
        public void SaveMissionStates()
        {
            JSONObject temp = GenerateJsonObject();
            BoomPrefs.SetString("missionStatusServer", temp.ToString());
        }

        /// <summary>
        /// Creates a json with the values of the mission handler.
        /// </summary>
        /// <returns></returns>
        public JSONObject GenerateJsonObject()
        {
            // A fresh object is built on each call, so repeated saves never add keys twice to the
            // same object.
            this.missionStateJson = new JSONObject();

            this.missionStateJson.Add("missionIndex", this.missionIndex);
            this.missionStateJson.Add("packStartIndex", this.packStartIndex);
            this.missionStateJson.Add("missionLockIndex", this.missionLockIndex);
            this.missionStateJson.Add("missionLastLockIndex", this.missionLastLockIndex);
            this.missionStateJson.Add("missionUnlockValue", this.missionUnlockValue);

            this.missionStateJson.Add("currentMissions", this.currentMissions);
            this.missionStateJson.Add("consecutiveBonusMissions", this.consecutiveBonusMissions);
            this.missionStateJson.Add("reward", this.rewards);

            // Always written as an empty array; nothing in this class keeps buffs.
            this.missionStateJson.Add("buffs", new JSONArray());

            return this.missionStateJson;
        }

        /// <summary>
        /// Crea un objeto json a partir de los datos que tiene el handler de estado de misiones,
        /// con ese json inicializa el mission handler local.
        /// </summary>
        public void CreateMissionStatus()
        {
            // Missions that already exist, restored or built earlier, are kept as they are.
            if (this.currentMissions.Length != 0) //Si ya hay misiones creadas no tiene que volver a crearlas.
                return;

            JSONObject paramJson = new JSONObject();
            // Passing missionIndex as the progress rebuilds the missions for the current position.
            // It then hits the early return in ChangeMissionStatus before any reward, so
            // rewardData ends up null and rewards stays empty.
            paramJson.Add("missionProgress", missionIndex);
            paramJson.Add("bonusMissionActive", false);
            paramJson.Add("tournamentEnabled", false);
            paramJson.Add("gameMode", 1);
            ChangeMissionStatus(paramJson);
        }

        /// <summary>
        /// Order matters here. The lock window is updated first, then the mission list is rebuilt
        /// from missionProgress. Rewards come from comparing missionProgress with the old
        /// missionIndex, which is overwritten only at the very end.
        /// </summary>
        public void ChangeMissionStatus(JSONObject paramJson)
        {
            double missionProgress = paramJson.GetNumber("missionProgress");
            bool bonusMissionActive = paramJson.GetBoolean("bonusMissionActive");
            bool tournamentEnabled = paramJson.GetBoolean("tournamentEnabled");
            //Gamemode que ha llegado al missionHandler. 0 = NORMAL, 1 = ARCADE
            double gameMode = paramJson.GetNumber("gameMode");

            double lockLength = DorreRioConfigConfig.missionLockLength;

            // The window moves only in normal mode, and only when progress lands exactly on a
            // multiple of lockLength. With lockLength 25 and progress 50, section is 2. If the
            // player's score reaches GetUnlockValue(50), section becomes 3, missionLockIndex 76,
            // missionLastLockIndex 100 and missionUnlockValue GetUnlockValue(75).
            if (gameMode == (int)QQGameModes.NORMAL && missionProgress % lockLength == 0) //Si el numero de misiones superadas es multiplo de lockLength
            {
                int section = (int)(missionProgress / lockLength);
                if (missionProgress % lockLength != 0)
                    section += 1;
                this.unlockedScores = DorreRioConfigManager.Instance.qqConfigMissionLocks.GetUnlockValue(missionProgress);
                // GameStateProvider.newScores must already hold the player's score when this runs.
                if (this.unlockedScores <= GameStateProvider.newScores)
                {
                    section += 1;
                    this.missionLockIndex = section * lockLength + 1;
                    this.missionLastLockIndex = missionLockIndex + lockLength - 1;
                    this.missionUnlockValue = DorreRioConfigManager.Instance.qqConfigMissionLocks.GetUnlockValue(missionLockIndex - 1);
                }
            }

            
            // Progress 0 to 5 uses the tutorial list; from 6 on, the random packs are used.
            bool tutorialsComplete = missionProgress > 5 ? true : false;

            if (!tutorialsComplete)
            {
                this.missionDatas = CreateTutorialMissions();
            }

            //Calculo el nuevo initial Index para poder sacar la misión basado en el anterior.
            packStartIndex = ((int)missionProgress / 5) * 5;

            currentMissions = new JSONArray();

            if (!tutorialsComplete)
            {
                for (int i = 0; i < missionDatas.Count; i++)
                {
                    var loopData = missionDatas[i];
                    JSONObject temp = loopData.GenerateJson();
                    currentMissions.Add(temp);
                }
            }
            else
            {
                // Gathers the difficulty entries for the five missions of the block. The
                // dictionary is keyed by mission number as a double.
                List<DorreRioConfigMissionLevelDifficulty> difficultyLevels = new List<DorreRioConfigMissionLevelDifficulty>();
                Dictionary<double, DorreRioConfigMissionLevelDifficulty> localConfigLevelDifficulties = DorreRioConfigManager.Instance.qqConfigMissionLevelDifficulties.missionLevelDifficultiesDict;
                double tempStartIndex = packStartIndex;

                // Clamps the block so it stays inside the config. With 30 entries and
                // packStartIndex 30, the start becomes 25 and keys 25 to 29 are read; each of
                // those keys must exist.
                tempStartIndex = Math.Min(tempStartIndex, localConfigLevelDifficulties.Count - 5);

                for (double index = tempStartIndex; index < tempStartIndex + 5; index++)
                {
                    DorreRioConfigMissionLevelDifficulty level;
                    level = localConfigLevelDifficulties[index];
                    difficultyLevels.Add(level);
                }
                List<DorreRioConfigMissionDifficultyTable> localConfigLevelTables = DorreRioConfigManager.Instance.qqConfigMissonDifficultyTables.missionDifficultyTablesList;
                List<int> selectedMissions = new List<int>();

                missionDatas = new List<DorreRioServerMissionData>();
                int i_ = 0;

                // The seed joins the device identifier string with the block start, so the random
                // sequence is seeded from both the device and the block.
                int seed = (SystemInfo.deviceUniqueIdentifier + packStartIndex).GetHashCode();

                System.Random rand = new System.Random(seed);

                // i_ advances only when a mission is added, so the loop ends once there is one
                // mission per difficulty entry.
                while (i_ < difficultyLevels.Count)
                {
                    int randomResult = 0;

                    // Draws table indexes until an unused one comes up, which needs at least as
                    // many tables as missions still to pick.
                    do
                        randomResult = rand.Next(localConfigLevelTables.Count);
                    while (selectedMissions.Contains(randomResult));

                    // The index is recorded before the amount check. A table whose amount is zero
                    // or less for this difficulty is therefore never drawn again in this pack.
                    selectedMissions.Add(randomResult);

                    DorreRioConfigMissionDifficultyTable selectedTable = localConfigLevelTables[randomResult];
                    DorreRioConfigMissionLevelDifficulty difficulty = difficultyLevels[i_];

                    // Each table holds one amount per difficulty level, indexed by the difficulty
                    // value cast to int.
                    double amount = selectedTable.values[(int)difficulty.difficulty];

                    if (amount <= 0)
                        continue;

                    DorreRioServerMissionData missionData = new DorreRioServerMissionData();

                    missionData.difficulty = difficulty.difficulty;
                    missionData.localizationId = selectedTable.localizationId;
                    missionData.missionevent = selectedTable.tableEvent;
                    missionData.logic = selectedTable.logic;
                    missionData.amount = amount;
                    missionData.isbonus = difficulty.isBonus;
                    missionDatas.Add(missionData);
                    i_ += 1;
                }
                // me guardo en misiones actuales
                currentMissions = new JSONArray();
                for (int i = 0; i < missionDatas.Count; i++)
                {
                    DorreRioServerMissionData loopData = missionDatas[i];
                    JSONObject temp = loopData.GenerateJson();
                    currentMissions.Add(temp);
                }
            }

            // Calculo las recompensas.
            rewards = new JSONArray();

            // When progress has not moved, no reward is given. rewardData becomes null, rewards
            // stays empty, and the bonus counter and missionIndex are left unchanged.
            if (missionProgress == missionIndex)
            {
                rewardData = null;
                return;
            }
            if (!tutorialsComplete) // tutorial mission
            {
                // Progress 0 has no completed tutorial mission, so it gets no reward. Progress 3
                // takes entry 2 of the tutorial rewards.
                if (missionProgress > 0)
                {
                    DorreRioConfigMissionReward localRewardTutorial = DorreRioConfigManager.Instance.qqConfigMissionRewards.missionRewardsDict["tutorial"];
                    this.rewardData = localRewardTutorial.missionRewardsDict[((int)missionProgress) - 1];
                    DorreRioServerRewardData rewardData = new DorreRioServerRewardData(this.rewardData.Amount, "Tutorial mission reward", this.rewardData.Type.ToLower());
                    if (this.rewardData.Type.Equals("CARDS")) {
                        rewardData.SetCards(this.rewardData.CardID);
                    }
                    rewards.Add(rewardData.GenerateJson());
                }
            }
            else if (!bonusMissionActive) // normal mission
            {
                DorreRioConfigMissionReward localRewardProgression = DorreRioConfigManager.Instance.qqConfigMissionRewards.missionRewardsDict["normal"];
                // Normal rewards cycle every five missions: progress 12 gives index (12 - 1) % 5 =
                // 1.
                this.rewardData = localRewardProgression.missionRewardsDict[((int)missionProgress - 1) % 5];
                DorreRioServerRewardData automaticRewardData = new DorreRioServerRewardData(this.rewardData.Amount, "Normal mission reward", this.rewardData.Type.ToLower());
                rewards.Add(automaticRewardData.GenerateJson());
            }
            else // bonus mission
            {
                DorreRioConfigMissionReward localRewardBonus = DorreRioConfigManager.Instance.qqConfigMissionRewards.missionRewardsDict["bonus"];
                // The comparison divides in floating point, but the indexes below truncate;
                // progress 10 gives entry 1. Past the table, e.g. 8 entries and progress 47 (9.4 >
                // 8), the index is 8 - 5 + 47 % 5 = 5, so the last five entries repeat. Here the
                // type keeps its config case, unlike the other branches.
                if ((missionProgress/5)<= localRewardBonus.missionRewardsDict.Count)
                {
                    this.rewardData = localRewardBonus.missionRewardsDict[((int)missionProgress / 5) - 1];
                }
                else
                {
                    this.rewardData = localRewardBonus.missionRewardsDict[localRewardBonus.missionRewardsDict.Count - 5 + ((int)missionProgress % 5)];
                }
                
                DorreRioServerRewardData rewardAutomatico = new DorreRioServerRewardData(this.rewardData.Amount, "Bonus mission reward", this.rewardData.Type);
                rewards.Add(rewardAutomatico.GenerateJson());
            }

            // Applies whenever the bonus flag is set, including while tutorials are still running.
            if (bonusMissionActive)
            {
                // Drops the first reward entry, which is the one added above. A bonus reward is
                // kept only as the card entry that follows, when a pack type yields cards.
                rewards.Remove(0);
                this.consecutiveBonusMissions++;

                if (this.rewardData.Type.Equals("cardPackCommon") || this.rewardData.Type.Equals("rareCard") || this.rewardData.Type.Equals("epicCard"))
                {
                    // Opens the pack through CardStorage and saves the card state right away. Only
                    // the first card returned is reported in the reward and stored as
                    // rewardData.CardID.
                    List<DorreRioConfigCard> newCards = CardStorage.Instance.PasePack(this.rewardData.Type);

                    if (newCards.Count > 0)
                    {
                        DorreRioServerRewardData rewardData = new DorreRioServerRewardData(this.rewardData.Amount, "Bonus mission reward", "cards");
                        rewardData.SetCards(newCards[0].id);
                        CardStorage.Instance.SaveCardState();
                        rewards.Add(rewardData.GenerateJson());
                        this.rewardData.CardID = newCards[0].id;
                    }
                }
            }

            // Set last so that the reward check above compares against the previous value.
            this.missionIndex = missionProgress;
        }

        /// <summary>
        /// Builds one mission per tutorial config entry in list order, flagging only the last one
        /// as bonus.
        /// </summary>
        private List<DorreRioServerMissionData> CreateTutorialMissions()
        {
            List<DorreRioServerMissionData> resultMissions = new List<DorreRioServerMissionData>();

            List<DorreRioConfigTutorialMission> tutorialMissions = DorreRioConfigManager.Instance.qqConfigTutorialMissions.tutorialMissionsList;

            for (int i = 0; i < tutorialMissions.Count; i++)
            {
                DorreRioServerMissionData resultMission = CreateTutorialMission(tutorialMissions[i], i == tutorialMissions.Count - 1);

                resultMissions.Add(resultMission);
            }

            return resultMissions;
        }

        private DorreRioServerMissionData CreateTutorialMission(DorreRioConfigTutorialMission configTutorialMission, bool isBonus)
        {
            // difficulty is not assigned here, so it keeps the default value of
            // DorreRioServerMissionData.
            DorreRioServerMissionData result = new DorreRioServerMissionData()
            {
                localizationId = configTutorialMission.localizationId,
                missionevent = configTutorialMission.missionEvent,
                logic = configTutorialMission.logic,
                amount = configTutorialMission.amount,
                isbonus = isBonus
            };

            return result;
        }
    }
}

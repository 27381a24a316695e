/*
 * Builds the whole server-side configuration once, from a text asset under Resources that is
 * parsed as one json object whose keys each feed one table class. Instance creates the manager on
 * first access and keeps it, so the asset is read and parsed a single time per run. GenerateJson
 * turns the tables back into one json object. Each table serializes itself, except consumables and
 * tutorial missions, which are gathered here from their collections. Building the purchase
 * definitions also reads saved first-charge state from BoomPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// The game's configuration as the in-client server knows it: loaded once from the
/// Resources text asset "DorreRioConfig" (one json object, one key per table) into the DorreRioConfig* tables.
/// GenerateJson() writes what the client gets under "settings" in the newSession response.
/// </summary>
public class DorreRioConfigManager
{
    /// <summary>
    /// Resource name passed to Resources.Load; the asset must sit in a Resources folder under this
    /// name, without extension.
    /// </summary>
    public const string CONFIG_RESOURCE = "DorreRioConfig";

    /// <summary>
    /// The single shared instance; it stays null until Instance is first read.
    /// </summary>
    private static DorreRioConfigManager ms_this;

    public static DorreRioConfigManager Instance
    {
        get
        {
            // Lazy creation: the first caller of Instance pays for loading and parsing the whole
            // config.
            if (ms_this == null)
            {
                ms_this = new DorreRioConfigManager();
            }
            return ms_this;
        }
    }

    public DorreRioConfigConfig qqConfigConfig;
    public DorreRioConfigCards qqConfigCards;
    public DorreRioConfigCardUpgrades qqConfigCardUpgrades;
    public DorreRioConfigCardTypeUpgradeValues qqConfigCardUpgradeValues;
    public DorreRioConfigCardEvolves qqConfigCardEvolves;
    public DorreRioConfigPrices qqConfigPrices;
    public DorreRioConfigPurchaseDefs qqConfigPurshaseDefs;
    public DorreRioConfigIaps qqConfigIaps;
    public DorreRioConfigConsumables qqConfigConsumables;
    public DorreRioConfigCustomizations qqConfigCustomizations;
    public DorreRioConfigCustomizationSets qqConfigCustomizationSets;
    public DorreRioConfigRewards qqConfigRewards;
    public DorreRioConfigEventGroups qqConfigEventGroups;
    public DorreRioConfigTutorialMissions qqConfigTutorialMissions;
    public DorreRioConfigWeeklyMissions qqConfigWeeklyMissions;
    public DorreRioConfigWeeklyMissionDifficultys qqConfigWeeklyMissionDifficultys;
    public DorreRioConfigMissionLevelDifficulties qqConfigMissionLevelDifficulties;
    public DorreRioConfigMissionDifficultyTables qqConfigMissonDifficultyTables;
    public DorreRioConfigMissionRewards qqConfigMissionRewards;
    public DorreRioConfigMissionLocks qqConfigMissionLocks;
    public DDLocalConfigBlackMarket ddConfigConfigBlackMarket;
    public DorreRioConfigSellMarket qqConfigSellMarket;
    /// <summary>
    /// Settings only the client reads (revive costs, mission icons, heroes' blocked cards, customization skills), passed on as they are.
    /// </summary>
    public JSONObject clientSettings;

    public DorreRioConfigManager()
    {
        // Resources.Load returns null when no text asset has this name, and reading text then
        // throws, so the manager cannot be created without the asset.
        TextAsset configAsset = Resources.Load<TextAsset>(CONFIG_RESOURCE);
        JSONObject configJson = JSONObject.Parse(configAsset.text);

        // Each table reads its own key, and the key's json kind must match the getter used here
        // (object or array).
        qqConfigConfig = new DorreRioConfigConfig(configJson.GetObject("config"));
        qqConfigCards = new DorreRioConfigCards(configJson.GetArray("cards"));
        qqConfigCardUpgrades = new DorreRioConfigCardUpgrades(configJson.GetArray("cardUpgrades"));
        qqConfigCardUpgradeValues = new DorreRioConfigCardTypeUpgradeValues(configJson.GetArray("cardTypeUpgradeValues"));
        qqConfigCardEvolves = new DorreRioConfigCardEvolves(configJson.GetArray("cardEvolves"));
        qqConfigPrices = new DorreRioConfigPrices(configJson.GetArray("prices"));
        qqConfigPurshaseDefs = new DorreRioConfigPurchaseDefs(configJson.GetArray("purchaseDefs"));
        qqConfigIaps = new DorreRioConfigIaps(configJson.GetArray("iaps"));
        qqConfigConsumables = new DorreRioConfigConsumables(configJson.GetArray("consumables"));
        qqConfigCustomizations = new DorreRioConfigCustomizations(configJson.GetArray("customizations"));
        qqConfigCustomizationSets = new DorreRioConfigCustomizationSets(configJson.GetArray("customizationSets"));
        qqConfigRewards = new DorreRioConfigRewards(configJson.GetArray("rewards"));
        qqConfigEventGroups = new DorreRioConfigEventGroups(configJson.GetArray("eventGroups"));
        qqConfigTutorialMissions = new DorreRioConfigTutorialMissions(configJson.GetArray("tutorialMissions"));
        // weeklyMissions, missionRewards, blackMarket and sellMarket are json objects, not arrays,
        // so their tables take a JSONObject.
        qqConfigWeeklyMissions = new DorreRioConfigWeeklyMissions(configJson.GetObject("weeklyMissions"));
        qqConfigWeeklyMissionDifficultys = new DorreRioConfigWeeklyMissionDifficultys(configJson.GetArray("weeklyMissionDifficulties"));
        qqConfigMissionLevelDifficulties = new DorreRioConfigMissionLevelDifficulties(configJson.GetArray("missionLevelDifficulties"));
        qqConfigMissonDifficultyTables = new DorreRioConfigMissionDifficultyTables(configJson.GetArray("missionDifficultyTables"));
        qqConfigMissionRewards = new DorreRioConfigMissionRewards(configJson.GetObject("missionRewards"));
        qqConfigMissionLocks = new DorreRioConfigMissionLocks(configJson.GetArray("missionLocks"));
        ddConfigConfigBlackMarket = new DDLocalConfigBlackMarket(configJson.GetObject("blackMarket"));
        qqConfigSellMarket = new DorreRioConfigSellMarket(configJson.GetObject("sellMarket"));
        // Client-only settings are not parsed into a table; the object is kept as it is and handed
        // on in GenerateJson.
        clientSettings = configJson.GetObject("client");
    }

    /// <summary>
    /// Rebuilds the settings object on each call from the tables' current fields; each key matches
    /// the one it was loaded from.
    /// </summary>
    public JSONObject GenerateJson()
    {
        // Consumables are written here from consumablesDict, one object per entry, in dictionary
        // order.
        JSONArray consumablesArray = new JSONArray();
        foreach (KeyValuePair<string, DorreRioConfigConsumable> pair in qqConfigConsumables.consumablesDict)
        {
            consumablesArray.Add(pair.Value.GenerateJson());
        }
        // Tutorial missions keep their list order, since they come from a list rather than a
        // dictionary.
        JSONArray tutorialMissionsArray = new JSONArray();
        foreach (DorreRioConfigTutorialMission mission in qqConfigTutorialMissions.tutorialMissionsList)
        {
            tutorialMissionsArray.Add(mission.GenerateJson());
        }

        // missionRewards and blackMarket are written as objects and the other tables as arrays,
        // matching how they were read.
        JSONObject settings = new JSONObject
        {
            {"config", qqConfigConfig.GenerateJson()},
            {"cards", qqConfigCards.GenerateJsonArray()},
            {"cardUpgrades", qqConfigCardUpgrades.GenerateJsonArray()},
            {"cardTypeUpgradeValues", qqConfigCardUpgradeValues.GenerateJsonArray()},
            {"cardEvolves", qqConfigCardEvolves.GenerateJsonArray()},
            {"prices", qqConfigPrices.GenerateJsonArray()},
            {"purchaseDefs", qqConfigPurshaseDefs.GenerateJsonArray()},
            {"iaps", qqConfigIaps.GenerateJsonArray()},
            {"consumables", consumablesArray},
            {"customizations", qqConfigCustomizations.GenerateJsonArray()},
            {"customizationSets", qqConfigCustomizationSets.GenerateJsonArray()},
            {"rewards", qqConfigRewards.GenerateJsonArray()},
            {"eventGroups", qqConfigEventGroups.GenerateJsonArray()},
            {"tutorialMissions", tutorialMissionsArray},
            {"missionRewards", qqConfigMissionRewards.GenerateJson()},
            {"missionLocks", qqConfigMissionLocks.GenerateJsonArray()},
            {"blackMarket", ddConfigConfigBlackMarket.GenerateJson()},
            {"sellMarket", qqConfigSellMarket.GenerateJsonArray()},
            {"client", new JSONObject(clientSettings)}
        };
        return settings;
    }
}

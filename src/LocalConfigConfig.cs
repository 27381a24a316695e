/*
 * Holds global game tuning numbers as static fields, with built-in defaults that are replaced when
 * a DorreRioConfigConfig is constructed from JSON. Because the fields are static, constructing any
 * instance overwrites the values seen by all code. The instance itself only carries the cached
 * output of GenerateJson. GenerateJson reads the current static values, so it writes whatever the
 * last constructor or direct assignment left there.
 */
using UnityEngine;
using Boomlagoon.JSON;

#region Config.cs
public class DorreRioConfigConfig {
    /// <summary>
    /// 3600 seconds is one hour. These initializers hold from the class's first use until a
    /// DorreRioConfigConfig is constructed, so code that reads them earlier gets these defaults.
    /// </summary>
    public static double heartRegenerationTimeInSeconds = 3600  ;
    public static double diamondsPerCoin = 150  ;
    public static double diamondScoreMultiplier = 1  ;
    public static double distanceScoreMultiplier = 10  ;
    public static double maxHeartsGenerated = 5 ;
    public static double initialHearts = 5  ;
    public static double initialCoins = 1500    ;
    public static double initialGems = 10   ;
    public static double smallHeartDragRecover = 3  ;
    public static double mediumHeartDragRecover = 6 ;
    public static double bigHeartDragRecover = 10   ;
    public static double coinsPerGem = 200  ;
    /// <summary>
    /// 1440 minutes is 24 hours, and the 60 below is one hour.
    /// </summary>
    public static double giftRequestTimeoutMinutes = 1440 ;
    public static double giftSendTimeoutMinutes = 60 ;
    public static double keysToUnlockCardSlot = 3 ;
    public static double cardsRequiredForEvolve = 5 ;
    public static double freeLegendarySlotUnlock = 41 ;
    /// <summary>
    /// 1440 minutes, as above, is 24 hours.
    /// </summary>
    public static double bonusMissionTimerMinutes = 1440 ;
    public static double shadowfriendMultiplier = 1.3f ;
    public static double pandaAirDashTime = 0.2f ;
    public static double gemsPerHeart = 2 ;
    public static double coinsPerMatch = 500 ;
    public static double gemsPerMatch = 5 ;
    public static double honorWinCoinMatch = 20 ;
    public static double honorLoseCoinMatch = 5 ;
    public static double honorWinGemMatch = 50 ;
    public static double honorLoseGemMatch = 15 ;
    public static double missionLockLength = 25 ;

    /// <summary>
    /// Only GenerateJson sets this field, and it holds the object from the most recent call.
    /// </summary>
    JSONObject configJson;
    /// <summary>
    /// Each value read here replaces the shared static field. So every constructed instance changes
    /// the configuration seen by all code, and the last one constructed wins.
    /// </summary>
    public DorreRioConfigConfig(JSONObject jSONObject) {
        heartRegenerationTimeInSeconds = jSONObject.GetNumber("heartRegenerationTimeInSeconds");
        diamondsPerCoin = jSONObject.GetNumber("diamondsPerCoin");
        diamondScoreMultiplier = jSONObject.GetNumber("diamondScoreMultiplier");
        distanceScoreMultiplier = jSONObject.GetNumber("distanceScoreMultiplier");
        maxHeartsGenerated = jSONObject.GetNumber("maxHeartsGenerated");
        initialHearts = jSONObject.GetNumber("initialHearts");
        initialCoins = jSONObject.GetNumber("initialCoins");
        initialGems = jSONObject.GetNumber("initialGems");
        coinsPerGem = jSONObject.GetNumber("coinsPerGem");
        giftRequestTimeoutMinutes = jSONObject.GetNumber("giftRequestTimeoutMinutes");
        giftSendTimeoutMinutes = jSONObject.GetNumber("giftSendTimeoutMinutes");
        keysToUnlockCardSlot = jSONObject.GetNumber("keysToUnlockCardSlot");
        cardsRequiredForEvolve = jSONObject.GetNumber("cardsRequiredForEvolve");
        freeLegendarySlotUnlock = jSONObject.GetNumber("freeLegendarySlotUnlock");
        bonusMissionTimerMinutes = jSONObject.GetNumber("bonusMissionTimerMinutes");
        shadowfriendMultiplier = jSONObject.GetNumber("shadowfriendMultiplier");
        pandaAirDashTime = jSONObject.GetNumber("pandaAirDashTime");
        gemsPerHeart = jSONObject.GetNumber("gemsPerHeart");
        coinsPerMatch = jSONObject.GetNumber("coinsPerMatch");
        gemsPerMatch = jSONObject.GetNumber("gemsPerMatch");
        honorWinCoinMatch = jSONObject.GetNumber("honorWinCoinMatch");
        honorLoseCoinMatch = jSONObject.GetNumber("honorLoseCoinMatch");
        honorWinGemMatch = jSONObject.GetNumber("honorWinGemMatch");
        honorLoseGemMatch = jSONObject.GetNumber("honorLoseGemMatch");
        missionLockLength = jSONObject.GetNumber("missionLockLength");


    }
    /// <summary>
    /// Builds a fresh JSONObject from the current static values, caches it in configJson, and
    /// returns it as a JSONValue through the library's implicit conversion. Each double likewise
    /// becomes a JSONValue through implicit conversion when passed to Add.
    /// </summary>
    public JSONValue GenerateJson()
    {
        configJson = new JSONObject();
        // Each key name matches the one the constructor reads for the same field, so renaming a
        // key means changing it in both methods.
        configJson.Add("heartRegenerationTimeInSeconds",heartRegenerationTimeInSeconds);
        configJson.Add("diamondsPerCoin",diamondsPerCoin);
        configJson.Add("diamondScoreMultiplier",diamondScoreMultiplier);
        configJson.Add("distanceScoreMultiplier",distanceScoreMultiplier);
        configJson.Add("maxHeartsGenerated",maxHeartsGenerated);
        configJson.Add("initialHearts",initialHearts);
        configJson.Add("initialCoins",initialCoins);
        configJson.Add("initialGems",initialGems);
        configJson.Add("coinsPerGem",coinsPerGem);
        configJson.Add("giftRequestTimeoutMinutes",giftRequestTimeoutMinutes);
        configJson.Add("giftSendTimeoutMinutes",giftSendTimeoutMinutes);
        configJson.Add("keysToUnlockCardSlot",keysToUnlockCardSlot);
        configJson.Add("cardsRequiredForEvolve", cardsRequiredForEvolve);
        configJson.Add("freeLegendarySlotUnlock",freeLegendarySlotUnlock);
        configJson.Add("bonusMissionTimerMinutes",bonusMissionTimerMinutes);
        configJson.Add("shadowfriendMultiplier",shadowfriendMultiplier);
        configJson.Add("shadowfriendMultiplier",shadowfriendMultiplier);
        configJson.Add("pandaAirDashTime",pandaAirDashTime);
        configJson.Add("gemsPerHeart",gemsPerHeart);
        configJson.Add("coinsPerMatch",coinsPerMatch);
        configJson.Add("gemsPerMatch",gemsPerMatch);
        configJson.Add("honorWinCoinMatch",honorWinCoinMatch);
        configJson.Add("honorLoseCoinMatch",honorLoseCoinMatch);
        configJson.Add("honorWinGemMatch",honorWinGemMatch);
        configJson.Add("honorLoseGemMatch",honorLoseGemMatch);
        configJson.Add("missionLockLength",missionLockLength);

        return configJson;
    }
}

#endregion

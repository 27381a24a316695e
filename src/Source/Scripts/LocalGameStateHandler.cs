/*
 * Persists offline play data in BoomPrefs under three keys: the latest new-session server
 * response, the local game state, and metadata holding the server-minus-device clock offset. The
 * local state stays in memory once created or lazily loaded, and it is written only by
 * SaveLocalGameState. UpdateNewSessionJsonWithLocalChanges merges it into a server gameState
 * object. It adds the currency deltas, keeps the higher score and stamps an estimated server time.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// This class handles persistent state during offline gameplay.
/// </summary>
public class LocalGameStateHandler
{
    private const string SavedLocalGameStateKey = "localGameState";
    private const string SavedMetaData = "localMetaData";
    private const string SavedSessionResponseKey = "latestSessionResponse";

    /// <summary>
    /// Null until CreateLocalGameState runs or a load succeeds; ClearLocalGameState resets it.
    /// </summary>
    private LocalGameState localGameState;

    public void SetLatestNewSessionResponse(JSONObject json)
    {
        // Saved before any parsing, so the response is kept even if the server time fails to
        // parse.
        BoomPrefs.SetString(SavedSessionResponseKey, json.ToString());

        if (json.ContainsKey("gameState"))
        {
            var gsJson = json.GetObject("gameState");
            if (gsJson.ContainsKey("serverTime"))
            {
                var serverTimeString = gsJson.GetString("serverTime");
                var serverTime = DateTime.UtcNow;
                // On a parse failure the method returns early and the previous clock offset stays.
                if (!DateTime.TryParse(serverTimeString, out serverTime))
                {
                    Logger.Error("Failed to parse serverTimeString for metaData: " + serverTimeString);
                    return;
                }
                // Positive when the server is ahead: a server time of 12:00:30 against a device
                // time of 12:00:00 gives 30.
                var serverTimeDelta = (float)serverTime.Subtract(DateTime.UtcNow).TotalSeconds;
                var metaData = GetLocalMetaData();
                metaData.LatestServerTimeDelta = serverTimeDelta;
                SaveLocalMetaData(metaData);
            }
        }

    }

    public JSONObject GetLatestNewSessionResponse()
    {
        if (!BoomPrefs.HasKey(SavedSessionResponseKey))
        {
            return null;
        }

        return JSONObject.Parse(BoomPrefs.GetString(SavedSessionResponseKey));
    }

    public void CreateLocalGameState(int distance, int hearts, bool tournamentEnabled, string heartTimeString, List<string> lastUsedCards)
    {
        // Both leading counters start at zero. Nothing is persisted until SaveLocalGameState.
        localGameState = new LocalGameState(0, 0, distance, hearts, heartTimeString, lastUsedCards, tournamentEnabled);
    }

    public LocalGameState GetLocalGameState()
    {
        if (localGameState == null)
        {
            LoadLocalGameState();
        }

        return localGameState;
    }

    public void ClearLocalGameState()
    {
        localGameState = null;
        // Memory and storage are cleared together, so GetLocalGameState cannot reload the removed
        // state.
        BoomPrefs.DeleteKey(SavedLocalGameStateKey);
    }

    public void SaveLocalGameState()
    {
        if (localGameState == null)
            return;

        BoomPrefs.SetString(SavedLocalGameStateKey, localGameState.ToJson().ToString());
        BoomPrefs.Save();
    }

    private void LoadLocalGameState()
    {
        if (!BoomPrefs.HasKey(SavedLocalGameStateKey))
            return;

        var stateJson = BoomPrefs.GetString(SavedLocalGameStateKey);
        var json = JSONObject.Parse(stateJson);

        // Unparseable data leaves the field null, so GetLocalGameState returns null.
        if (json == null)
            return;

        localGameState = new LocalGameState();
        localGameState.FromJson(json);
    }

    private LocalMetaData GetLocalMetaData()
    {
        // Missing or unparseable metadata yields a fresh LocalMetaData, never null.
        if (!BoomPrefs.HasKey(SavedMetaData))
            return new LocalMetaData();

        var metaDataJson = BoomPrefs.GetString(SavedMetaData);
        var json = JSONObject.Parse(metaDataJson);

        if (json == null)
            return new LocalMetaData();

        var metaData = new LocalMetaData();
        metaData.FromJson(json);
        return metaData;
    }

    public void SaveLocalMetaData(LocalMetaData metaData)
    {
        if (metaData == null)
            return;

        BoomPrefs.SetString(SavedMetaData, metaData.ToJson().ToString());
        BoomPrefs.Save();
    }

    private void UpdateNewSessionJsonWithLocalChanges(JSONObject newSession)
    {
        // This call loads the field if needed, which is why the check below reads the field.
        var localState = GetLocalGameState();
        if (localGameState == null)
        {
            return;
        }

        if (newSession == null || !newSession.ContainsKey("gameState"))
        {
            return;
        }

        var gameStateJson = newSession.GetObject("gameState");
        var localStateJson = localState.ToJson();

        // Only keys already present in the server gameState are overwritten; other local keys are
        // dropped.
        foreach (var entry in localStateJson)
        {
            if (gameStateJson.ContainsKey(entry.Key))
            {
                gameStateJson[entry.Key] = entry.Value;
            }
        }

        // Deltas are truncated to int and then added, so 100 GEMS with a delta of 5.7 becomes 105.
        if (gameStateJson.ContainsKey("GEMS"))
        {
            gameStateJson["GEMS"] = gameStateJson.GetNumber("GEMS") + (int)localState.GemsDelta;
        }

        if (gameStateJson.ContainsKey("COINS"))
        {
            gameStateJson["COINS"] = gameStateJson.GetNumber("COINS") + (int)localState.CoinsDelta;
        }

        // The score only rises: the local best replaces the server score only when it is higher.
        if (gameStateJson.ContainsKey("score") && (int)gameStateJson.GetNumber("score") < (int)localState.BestScoreInOfflineSession)
        {
            gameStateJson["score"] = (int)localState.BestScoreInOfflineSession;
        }

        var metaData = GetLocalMetaData();
        // Device UTC plus the saved offset estimates the server clock; a 30-second offset moves
        // the time 30 seconds ahead. The JSON is changed in place.
        var date = DateTime.UtcNow.AddSeconds(metaData.LatestServerTimeDelta);
        gameStateJson["serverTime"] = date.ToString();
    }
}

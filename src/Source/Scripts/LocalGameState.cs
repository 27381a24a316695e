using Boomlagoon.JSON;
using System.Collections.Generic;

public class LocalGameState
{
    public ObfuscatedInteger GemsDelta { get; set; }
    public ObfuscatedInteger CoinsDelta { get; set; }
    public ObfuscatedInteger BestDistance { get; set; }
    public ObfuscatedInteger Hearts { get; set; }
    public ObfuscatedInteger BestScoreInOfflineSession { get; set; }
    public string HeartTimeString { get; set; }
    public bool IsTournamentEnabled { get; set; }
    public List<string> LastUsedCards { get; set; }

    public LocalGameState()
    {
        GemsDelta = 0;
        CoinsDelta = 0;
        BestDistance = 0;
        Hearts = 0;
        BestScoreInOfflineSession = 0;
        IsTournamentEnabled = false;
        HeartTimeString = null;
        LastUsedCards = null;
    }

    /// <summary>
    /// The offline best score always starts at zero here, whatever the other values are.
    /// </summary>
    public LocalGameState(int gemsDelta, int coinsDelta, int distance, int hearts, string heartTimeString, List<string> lastUsedCards, bool tournamentEnabled)
    {
        GemsDelta = gemsDelta;
        CoinsDelta = coinsDelta;
        BestDistance = distance;
        Hearts = hearts;
        IsTournamentEnabled = tournamentEnabled;
        BestScoreInOfflineSession = 0;
        HeartTimeString = heartTimeString;
        LastUsedCards = lastUsedCards;
    }

    public JSONObject ToJson()
    {
        var json = new JSONObject();
        json.Add("coinsDelta", (int)CoinsDelta);
        json.Add("gemsDelta", (int)GemsDelta);
        json.Add("distance", (int)BestDistance);
        json.Add("hearts", (int)Hearts);
        json.Add("heartTime", HeartTimeString);
        json.Add("bestScoreOffline", (int)BestScoreInOfflineSession);
        json.Add("tournamentEnabled", IsTournamentEnabled);
        // A null card list is left out of the JSON entirely rather than written as an empty array.
        if (LastUsedCards != null)
        {
            var array = new JSONArray();
            foreach (var cardId in LastUsedCards)
            {
                array.Add(cardId);
            }
            json.Add("lastUsedCards", array);
        }

        return json;
    }

    /// <summary>
    /// Loading merges into the current values: each numeric or boolean key that is missing keeps
    /// the field's existing value, so a partial object only overwrites what it contains.
    /// </summary>
    public void FromJson(JSONObject json)
    {
        CoinsDelta = json.ContainsKey("coinsDelta") ? (int)json.GetNumber("coinsDelta") : (int)CoinsDelta;
        GemsDelta = json.ContainsKey("gemsDelta") ? (int)json.GetNumber("gemsDelta") : (int)GemsDelta;
        BestDistance = json.ContainsKey("distance") ? (int)json.GetNumber("distance") : (int)BestDistance;
        Hearts = json.ContainsKey("hearts") ? (int)json.GetNumber("hearts") : (int)Hearts;
        // Unlike the other fields, heartTime is read without a ContainsKey check.
        HeartTimeString = json.GetString("heartTime");
        BestScoreInOfflineSession = json.ContainsKey("bestScoreOffline") ? (int)json.GetNumber("bestScoreOffline") : (int)BestScoreInOfflineSession;
        IsTournamentEnabled = json.ContainsKey("tournamentEnabled") ? json.GetBoolean("tournamentEnabled") : IsTournamentEnabled;

        // The card list is replaced only when the key exists, so a null list saved by ToJson stays
        // at whatever this object already held.
        if (json.ContainsKey("lastUsedCards"))
        {
            var cards = new List<string>();
            var array = json.GetArray("lastUsedCards");
            foreach (var value in array)
            {
                cards.Add(value.Str);
            }
            LastUsedCards = cards;
        }
    }
}

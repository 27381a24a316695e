using Boomlagoon.JSON;

/// <summary>
/// A reward given for a mission or an event: its type, amount and the card it gave, if any.
/// </summary>
public class QQMissionReward : IDorreRioBasse
{
    public string Type;
    public double Amount;
    public string CardID;

    public QQMissionReward()
    {
    }

    public QQMissionReward(JSONObject tempJson)
    {
        this.Type = tempJson.GetString("type");
        this.Amount = tempJson.GetNumber("amount");
        this.CardID = tempJson.ContainsKey("cardId") ? tempJson.GetString("cardId") : null;
    }

    public JSONArray GetCards()
    {
        JSONArray cards = new JSONArray();
        if (!string.IsNullOrEmpty(this.CardID))
        {
            cards.Add(new JSONValue(this.CardID));
        }
        return cards;
    }

    public override JSONObject GenerateJson()
    {
        JSONObject json = new JSONObject
        {
            {"type", new JSONValue(this.Type)},
            {"amount", new JSONValue(this.Amount)}
        };
        if (!string.IsNullOrEmpty(this.CardID))
        {
            json.Add("cardId", new JSONValue(this.CardID));
        }
        return json;
    }
}

using Boomlagoon.JSON;

/// <summary>
/// One reward of an op event: COINS, GEMS, HEARTS, CARDS (Id is the card id), a consumable, month_card or rareOrEpicCard.
/// </summary>
public class QQBaseReward : IDorreRioBasse
{
    public string Type;
    public double Amount;
    public string Id;

    public QQBaseReward(JSONObject tempJson)
    {
        this.Type = tempJson.GetString("type");
        this.Amount = tempJson.GetNumber("amount");
        this.Id = tempJson.ContainsKey("id") ? tempJson.GetString("id") : string.Empty;
    }

    public override JSONObject GenerateJson()
    {
        return new JSONObject
        {
            {"type", new JSONValue(this.Type)},
            {"amount", new JSONValue(this.Amount)},
            {"id", new JSONValue(this.Id)}
        };
    }
}

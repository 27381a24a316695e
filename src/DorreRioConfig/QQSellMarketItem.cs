using Boomlagoon.JSON;

/// <summary>
/// One thing a sell market good gives: a hero card (Id is the card id) or a customization set (Id is the set name).
/// </summary>
public class QQSellMarketItem : IDorreRioBasse
{
    public string Id;
    public string Type;
    public string Amount;

    public QQSellMarketItem()
    {
    }

    public override JSONObject GenerateJson()
    {
        return new JSONObject
        {
            {"id", new JSONValue(this.Id)},
            {"type", new JSONValue(this.Type)},
            {"amount", new JSONValue(this.Amount)}
        };
    }
}

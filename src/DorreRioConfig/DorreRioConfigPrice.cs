using Boomlagoon.JSON;

#region Price.cs
/// <summary>
/// What a purchase, a pack or a service costs and in which currency (COINS or GEMS).
/// </summary>
public class DorreRioConfigPrice : IDorreRioBasse
{
    public string name;
    public string currency;
    public double price;

    public DorreRioConfigPrice(JSONObject tempJson)
    {
        this.name = tempJson.GetString("name");
        this.currency = tempJson.GetString("currency");
        this.price = tempJson.GetNumber("price");
    }

    public override JSONObject GenerateJson()
    {
        return new JSONObject
        {
            {"name", new JSONValue(this.name)},
            {"currency", new JSONValue(this.currency)},
            {"price", new JSONValue(this.price)}
        };
    }
}
#endregion

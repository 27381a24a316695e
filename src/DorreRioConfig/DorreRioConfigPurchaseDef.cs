using Boomlagoon.JSON;

#region PurchaseDef.cs
/// <summary>
/// What a purchase gives: the amount of gems, coins, hearts, cards or consumables.
/// firstCharge marks the purchases whose first buy is doubled.
/// </summary>
public class DorreRioConfigPurchaseDef : IDorreRioBasse
{
    public string name;
    public string type;
    public double amount;
    public bool firstCharge;

    public DorreRioConfigPurchaseDef(JSONObject tempJson)
    {
        this.name = tempJson.GetString("name");
        this.type = tempJson.GetString("type");
        this.amount = tempJson.GetNumber("amount");
        this.firstCharge = tempJson.GetBoolean("firstCharge");
    }

    public override JSONObject GenerateJson()
    {
        return new JSONObject
        {
            {"name", new JSONValue(this.name)},
            {"type", new JSONValue(this.type)},
            {"amount", new JSONValue(this.amount)},
            {"firstCharge", new JSONValue(this.firstCharge)}
        };
    }
}
#endregion

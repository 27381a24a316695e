using Boomlagoon.JSON;

#region Card.cs
/// <summary>
/// One card of the card table: its id, its type letter (c common, r rare, e epic, u upgrade,
/// j jugg, h hero, l legendary, t ultimate, x exclusive) and its weight in the packs.
/// The row also carries the card's definition, which goes to the client as it is.
/// </summary>
public class DorreRioConfigCard : IDorreRioBasse
{
    public string id;
    public string type;
    public double weight;
    JSONObject cardJson;

    public DorreRioConfigCard(JSONObject tempCard)
    {
        this.id = tempCard.GetString("id");
        this.type = tempCard.GetString("type");
        this.weight = tempCard.GetNumber("weight");
        this.cardJson = tempCard;
    }

    public override JSONObject GenerateJson()
    {
        JSONObject json = new JSONObject(cardJson);
        json.Add("id", new JSONValue(this.id));
        json.Add("type", new JSONValue(this.type));
        json.Add("weight", new JSONValue(this.weight));
        return json;
    }
}
#endregion

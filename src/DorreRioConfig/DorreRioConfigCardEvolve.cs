/*
 * Holds one card evolve row as four strings read from a json object and writes them back under the
 * same four keys.
 */
using Boomlagoon.JSON;

#region CardEvolve.cs
/// <summary>
/// The three cards (at full level) an evolvable card needs.
/// </summary>
public class DorreRioConfigCardEvolve : IDorreRioBasse
{
    public string id;
    public string requirement1;
    public string requirement2;
    public string requirement3;

    public DorreRioConfigCardEvolve(JSONObject tempJson)
    {
        this.id = tempJson.GetString("id");
        // The three requirements are separate fields, not a list, so each key must be read and
        // written by name.
        this.requirement1 = tempJson.GetString("requirement1");
        this.requirement2 = tempJson.GetString("requirement2");
        this.requirement3 = tempJson.GetString("requirement3");
    }

    public override JSONObject GenerateJson()
    {
        return new JSONObject
        {
            {"id", new JSONValue(this.id)},
            {"requirement1", new JSONValue(this.requirement1)},
            {"requirement2", new JSONValue(this.requirement2)},
            {"requirement3", new JSONValue(this.requirement3)}
        };
    }
}
#endregion

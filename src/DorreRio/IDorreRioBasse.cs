using Boomlagoon.JSON;

/// <summary>
/// Base of the server's config rows and data classes: each one writes itself as a json object.
/// </summary>
public class IDorreRioBasse
{
    public virtual JSONObject GenerateJson()
    {
        return new JSONObject();
    }
}

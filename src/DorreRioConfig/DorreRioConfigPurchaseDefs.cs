/*
 * Loads the purchase definitions keyed by name. For each definition marked firstCharge, it tracks
 * whether that first-charge bonus is still available. That state starts true and is overlaid from
 * a json object saved in BoomPrefs. ChangeFirstPurchaseStateByType clears it, and it is stored
 * again only when SaveFisrtChargeState is called.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

#region PurchaseDefs.cs
/// <summary>
/// All purchase definitions, and which first-charge bonuses the player has not used yet
/// (kept through BoomPrefs like the rest of the server state).
/// </summary>
public class DorreRioConfigPurchaseDefs
{
    public Dictionary<string, DorreRioConfigPurchaseDef> purchaseDefsDict;
    /// <summary>
    /// Holds only the names of firstCharge definitions; true means the bonus is still available.
    /// </summary>
    Dictionary<string, bool> firstChargeDict;

    public DorreRioConfigPurchaseDefs(JSONArray jSONArray)
    {
        purchaseDefsDict = new Dictionary<string, DorreRioConfigPurchaseDef>();
        firstChargeDict = new Dictionary<string, bool>();
        for (int i = 0; i < jSONArray.Length; i++)
        {
            DorreRioConfigPurchaseDef purchaseDef = new DorreRioConfigPurchaseDef(jSONArray[i].Obj);
            // A repeated name makes Add throw.
            purchaseDefsDict.Add(purchaseDef.name, purchaseDef);
            if (purchaseDef.firstCharge)
            {
                firstChargeDict.Add(purchaseDef.name, true);
            }
        }

        // Saved values override only the names still tracked. With definitions A (firstCharge) and
        // B (not) and a saved {A:false, C:true}, A becomes false, C is ignored and B stays
        // untracked.
        string firstChargeState = BoomPrefs.GetString("firstChargeStateServer");
        if (!string.IsNullOrEmpty(firstChargeState))
        {
            JSONObject stateJson = JSONObject.Parse(firstChargeState);
            foreach (KeyValuePair<string, JSONValue> pair in stateJson)
            {
                if (firstChargeDict.ContainsKey(pair.Key))
                {
                    firstChargeDict[pair.Key] = pair.Value.Boolean;
                }
            }
        }
    }

    public JSONArray GenerateJsonArray()
    {
        JSONArray purchaseDefsArray = new JSONArray();
        foreach (KeyValuePair<string, DorreRioConfigPurchaseDef> pair in purchaseDefsDict)
        {
            purchaseDefsArray.Add(pair.Value.GenerateJson());
        }
        return purchaseDefsArray;
    }

    public JSONObject GenerateIsFirstChargeJsonObject()
    {
        JSONObject json = new JSONObject();
        foreach (KeyValuePair<string, bool> pair in firstChargeDict)
        {
            json.Add(pair.Key, new JSONValue(pair.Value));
        }
        return json;
    }

    public bool GetFirstPurchaseStateByType(string purchaseType)
    {
        // Untracked names and used bonuses both give false.
        return firstChargeDict.ContainsKey(purchaseType) && firstChargeDict[purchaseType];
    }

    public void ChangeFirstPurchaseStateByType(string purchaseType)
    {
        // This changes memory only; call SaveFisrtChargeState to keep the change across sessions.
        if (firstChargeDict.ContainsKey(purchaseType))
        {
            firstChargeDict[purchaseType] = false;
        }
    }

    public void SaveFisrtChargeState()
    {
        BoomPrefs.SetString("firstChargeStateServer", GenerateIsFirstChargeJsonObject().ToString());
    }
}
#endregion

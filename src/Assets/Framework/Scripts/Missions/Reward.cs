/*
 * Holds a mission reward's resource type, amount and identifier list, built either from a JSON
 * object or directly from values, and written back to JSON. Parsing gathers identifiers from three
 * optional arrays and one optional single-id string into one list, and ToJson writes them all
 * under the rewardIds key. A round trip therefore keeps the ids but not which key each came from.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class Reward
{
    private const string RewardTypeKey = "rewardType";
    private const string RewardAmountKey = "rewardAmount";
    private const string RewardCardsKey = "cards";
    private const string RewardItemsKey = "customizationItems";
    private const string RewardIdsKey = "rewardIds";
    
    private const string SingleRewardIdKey = "rewardId";

    public ResourceType Type
    {
        get;
        private set;
    }

    public List<string> Identifiers
    {
        get;
        private set;
    }

    public int Amount
    {
        get;
        private set;
    }

    public Reward(JSONObject data)
    {
        // An unknown or unparsable type string falls back to ResourceType.Unknown.
        Type = StringToRewardType(data.GetString(RewardTypeKey));
        // A missing amount becomes 0, which ToJson then leaves out.
        Amount = data.ContainsKey(RewardAmountKey) ? (int)data.GetNumber(RewardAmountKey) : 0;

        // The list must exist before the AddToIdentifiers calls, which append to it. Ids end up in
        // this order: cards, customization items, rewardIds, then rewardId.
        Identifiers = new List<string>();

        AddToIdentifiers(RewardCardsKey, data);
        AddToIdentifiers(RewardItemsKey, data);
        AddToIdentifiers(RewardIdsKey, data);

        if (data.ContainsKey(SingleRewardIdKey))
        {
            string rewardId = data.GetString(SingleRewardIdKey);
            if (!string.IsNullOrEmpty(rewardId))
            {
                Identifiers.Add(data.GetString(SingleRewardIdKey));
            }
        }
    }

    /// <summary>
    /// The passed list is stored by reference, not copied, and may be null, which ToJson handles.
    /// </summary>
    public Reward(ResourceType type, int amount, List<string> ids)
    {
        Type = type;
        Amount = amount;
        Identifiers = ids;
    }

    private void AddToIdentifiers(string arrayKey, JSONObject data)
    {
        if (!data.ContainsKey(arrayKey))
        {
            return;
        }

        var array = data.GetArray(arrayKey);
        // A null array is logged and the key is skipped instead of failing the whole parse.
        if (array == null)
        {
            Logger.Error(
                arrayKey + " not an array, error occurred in parsing JSON into a Reward"
            );
            return;
        }

        foreach (JSONValue id in array)
        {
            string identifier = id.Str;
            if (!string.IsNullOrEmpty(identifier))
            {
                Identifiers.Add(id.Str);
            }
        }
    }

    private ResourceType StringToRewardType(string s)
    {
        return UtilityFunctions.StringToEnum(s, ResourceType.Unknown);
    } 

    private string RewardTypeToString(ResourceType rewardType)
    {
        return rewardType.ToString();
    }

    #region Serialization
        
        public JSONObject ToJson()
        {
            var base64Data = new JSONObject {
                {RewardTypeKey, RewardTypeToString(Type)}
            };

            // Ids and the amount are written only when present, so a reward with no ids and amount
            // 0 serializes to just its type.
            if (Identifiers != null && Identifiers.Count > 0) {
                var array = new JSONArray();
                foreach(var id in Identifiers){
                    array.Add(id);
                }
                base64Data.Add(RewardIdsKey, array);
            }

            if (Amount > 0) {
                base64Data.Add(RewardAmountKey, Amount);
            }

            return base64Data;
        }

    #endregion
}

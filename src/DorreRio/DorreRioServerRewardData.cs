/*
 * Holds one reward's type, name and amount and writes them as a JSON object. A cards array and a
 * customizationItems array are added only when the matching list has at least one entry.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class DorreRioServerRewardData : IDorreRioBasse
{
	string rewardType;
	int rewardAmount;
	string rewardName;
	List<string> cards;
	List<string> customizationItems;
	string targetUser;
	public DorreRioServerRewardData(double amount, string name, string type)
	{
		this.rewardType = type;
		// The amount is cast to int, so a fractional value is truncated: 2.9 becomes 2.
		this.rewardAmount = (int)amount;
		this.rewardName = name;
	}

	public void SetCards(string cardId)
	{
		// The card list is created on first use, so GenerateJson treats a list that was never used
		// like an empty one.
		if (cards == null)
			cards = new List<string>();
		cards.Add(cardId);
	}

    public override JSONObject GenerateJson()
    {
        JSONObject temp = new JSONObject
        {
            {"rewardType", rewardType},
            {"rewardAmount", rewardAmount},
            {"rewardName", rewardName},
        };
        if (cards != null && cards.Count > 0)
        {
            JSONArray cardsArray = new JSONArray();
            for (int i = 0; i < cards.Count; i++)
            {
                cardsArray.Add(cards[i]);
            }
            temp.Add("cards", cardsArray);
        }
        if(customizationItems != null && customizationItems.Count > 0)
        {
            JSONArray customArray = new JSONArray();
            for (int i = 0; i < customizationItems.Count; i++)
            {
                customArray.Add(customizationItems[i]);
            }
            temp.Add("customizationItems", customArray);
        }
        return temp;
    }

}

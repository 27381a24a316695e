using System;
using UnityEngine;

/// <summary>
/// The card prefabs of each card type: the front side showing the card and the back side of an unopened card.
/// </summary>
public class CardPrefabsList : MonoBehaviour
{
	[Serializable]
	public class CardPrefab
	{
		public CardDefinition.CardType type;
		public GameObject cardFrontSide;
		public GameObject cardBackSide;
	}

	public CardPrefab[] prefabs = new CardPrefab[0];

	/// <summary>
	/// The prefab of the card type, or the first one if the type has none of its own.
	/// </summary>
	public CardPrefab GetPrefabForCardType(CardDefinition.CardType type)
	{
		foreach (CardPrefab prefab in prefabs)
		{
			if (prefab.type == type)
			{
				return prefab;
			}
		}

		if (prefabs.Length == 0)
		{
			Logger.Error("No card prefabs in " + name, false);
			return null;
		}

		return prefabs[0];
	}
}

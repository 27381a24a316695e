using System;
using System.Collections.Generic;

using UnityEngine;

/**
 * Layout that show's all the cards the player owns, and allows him to sacrifice cards
 * to the upgradeable card.
 */
public class CardUpgradeListLayout : ListCardLayout {
	public LegendaryAndUltimateUpgradeDialog controller;

	protected override void CardClicked (CardUIEntry card) {
		// NEVER! (Nope this is not the thing you can do!)
	}

	protected override void NotOwnedCardClicked (CardUIEntry card) {
		// NEVER! (Neither is this)
	}

	protected override void CardSwiped (CardUIEntry entry, Vector2 start, Vector2 end) {
		bool isUpwardSwipe = end.y - start.y < 0;
			if (isUpwardSwipe) {
				controller.SacrificeCard(entry);
			} else {
				controller.RestoreCard(entry);
			}
	}

	protected override void CreateIndexMappings () {
		positionIndexMappings.Clear ();
		List<KeyValuePair<int, CardUIEntry>> cardEntriesList = new List<KeyValuePair<int, CardUIEntry>> ();
		foreach (KeyValuePair<int, CardUIEntry> pair in cardEntries) {
			cardEntriesList.Add (new KeyValuePair<int, CardUIEntry> (pair.Key, pair.Value));
		}
		
		cardEntriesList.Sort ((KeyValuePair<int, CardUIEntry> pair1, KeyValuePair<int, CardUIEntry> pair2) => {
			int key1 = pair1.Key;
			int key2 = pair2.Key;
			
			if (key1 < key2) {
				return -1;
			} else if (key1 > key2) {
				return 1;
			}

			return 0;
		});
		
		int counter = 0;
		foreach (KeyValuePair<int, CardUIEntry> kv in cardEntriesList) {
			positionIndexMappings [kv.Key] = counter;
			++counter;
		}
	}
}

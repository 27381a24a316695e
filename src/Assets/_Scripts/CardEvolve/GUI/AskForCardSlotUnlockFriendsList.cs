using UnityEngine;
using System.Collections.Generic;

/**
 * List for asking for card slot unlock. The list is based on Spring list, meaning it just takes in entries,
 * no maintaining of any sorts is made separately.
 */
public class AskForCardSlotUnlockFriendsList : SpringyListManager<AskForCardSlotUnlockFriendsListEntry, ISocialEntry> {
	/**
	 * Card ID we are asking slot unlock list for.
	 */
	public string CardIdToAsk { get; set; }

	protected override IEnumerable<ISocialEntry> GetData() {
		return Singleton<GameController>.Instance.SocialController.GetAllFriendEntries ();
	}

	protected override void SetupEntry (AskForCardSlotUnlockFriendsListEntry entry, ISocialEntry data) {
		entry.Setup (data, CardIdToAsk);
	}
}

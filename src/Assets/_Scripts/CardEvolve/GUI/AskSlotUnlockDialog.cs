using UnityEngine;

/**
 * Dialog for sending request to unlock card slot from a friend.
 */
public class AskSlotUnlockDialog : BasicDialog {
	public AskForCardSlotUnlockFriendsList friendList;

	/**
	 * Open the dialog, with settings to ask for card slot unlock from a friend for passed card.
	 */
	public void AskSlotUnlockForCard (string cardId) {
		Open (false);
		friendList.CardIdToAsk = cardId;
		friendList.Setup ();
	}
}

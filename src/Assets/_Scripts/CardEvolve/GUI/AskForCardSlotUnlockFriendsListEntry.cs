/*
 * Shows one friend in the slot-unlock ask list. Setup must run first, because a click sends the
 * stored friend and card id to the server.
 */
using UnityEngine;

/**
 * Entry element for asking for card slot unlock to a friend.
 */
public class AskForCardSlotUnlockFriendsListEntry : GrayOnDisableButton {
	public SocialProfilePictureToRendererHandler proficePicHandler;
	public ScalableText userName;

	private ISocialEntry entry;
	private string cardId;

	public void Setup(ISocialEntry e, string cId) {
		entry = e;
		userName.Text = entry.Name;
		cardId = cId;
		proficePicHandler.Entry = entry;
	}

	public override void ClickButton(bool notifyListeners) {
		base.ClickButton (notifyListeners);
		SendRequest();
		// Input is turned off after sending, so this row cannot send a second request.
		InputEnabled = false;
	}

	private void SendRequest() {
		Singleton<GameController>.Instance.ServerHandler.RequestSlotUnlockFromFriend (entry.UserInformation, cardId);
	}
}

using UnityEngine;

/**
 * Entry GUI element for asking for Card Slot unlock. Allows asking from friend,
 * as well as just pure displaying one already got (either as placeholder, or actual characters).
 */
public class AskForCardSlotUnlockEntry : BasicInputReceiver {
	public CardSlotLockedDialogContent lockedDialog;
	public LocalizedText userName;
	public BasicUIButton askButton;
	public GameObject lockedVisuals;
	public ParticleSystem effectToPlayOnRequestSent;
	public SocialProfilePictureToRendererHandler socialPictureHandler;

	public void SetupAlreadyUnlocked(string unlocker) {
		askButton.gameObject.SetActive (false);
		lockedVisuals.SetActive (false);

		ISocialEntry friend = Singleton<GameController>.Instance.SocialController.GetFriendByMonsuId (unlocker);
		socialPictureHandler.Entry = friend;
	}

	public void SetupNotUnlocked() {
		lockedVisuals.SetActive (true);
		askButton.gameObject.SetActive (true);

		socialPictureHandler.Entry = null;
		askButton.InputReceiverClickedListeners -= AskButtonClicked;
		askButton.InputReceiverClickedListeners += AskButtonClicked;
	}

	// clickers
	private void AskButtonClicked (BasicInputReceiver ir) {
		lockedDialog.AskForSlotUnlock ();
	}
}

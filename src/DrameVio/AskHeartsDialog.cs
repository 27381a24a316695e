/*
 * A dialog for asking friends for hearts. Setup shows either the invite button or the
 * Facebook-connect button based on login state, opens the dialog, then fills the friend list.
 */
using JetBrains.Annotations;
using UnityEngine;

[UsedImplicitly]
public class AskHeartsDialog : BasicDialog
{
    public GameObject inviteFriendsButton;
    public GameObject connectToFBButton;
    public AskForHeartsFriendList friendList;

    public void Setup()
    {
        bool loggedIn = Singleton<GameController>.Instance.SocialController.IsSocialProviderLoggedIn(
            SocialUserInformation.SocialNetworkIdentifier.Facebook);

        inviteFriendsButton.SetActive(loggedIn);
        connectToFBButton.SetActive(!loggedIn);

        Open();
        friendList.Setup();
    }
}

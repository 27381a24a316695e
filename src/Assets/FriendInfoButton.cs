using UnityEngine;

/// <summary>
/// Button on a friend in the player list: opens the brag dialog against that friend with the player's weekly score.
/// </summary>
public class FriendInfoButton : BasicUIButton
{
    public BragUI bragUI;

    public SocialUserInformation UserId { get; set; }

    public override void ClickButton(bool notifyListeners)
    {
        base.ClickButton(notifyListeners);

        SocialController social = Singleton<GameController>.Instance.SocialController;
        ISocialEntry me = social.GetMe();
        if (UserId == null || (me != null && object.Equals(me.UserInformation, UserId)))
        {
            return;
        }

        ISocialEntry friend = social.GetFriend(UserId);
        if (friend == null)
        {
            return;
        }

        int selfScore = Mathf.Max(0, Singleton<GameController>.Instance.WeeklyTournament.GetScoreForId(Singleton<GameController>.Instance.UserID));
        bragUI.ShowBraggingDialog(friend, selfScore);
    }
}

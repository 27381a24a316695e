/*
 * Shows a popup for bragging a score to one friend, filling in the friend's name, weekly
 * tournament score and avatar. Clicking brag records an analytics event and sends the brag with
 * the stored score through the server handler. It then plays a hit animation and sound, swaps the
 * picture for a broken avatar with the same texture, and closes after one second. Clicking close
 * records a not-sent event and closes at once. Both ways deactivate the object and then call
 * OnCloseListener if one is set.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.Monsu;
using Boomlagoon.Monsu.Analytics;

public class BragUI : BasicInputReceiver {
    #region exposed
    public ScalableText friendName;
    public ScalableText friendScore;
    public MeshRenderer friendPicture;
    public BasicUIButton brag;
    public BasicUIButton close;
    public GameObject bragGlove;
    public Animation animationToWaitFor;
    public AnimationClip bragHitAnimation;
    public AudioClip bragHitAudio;
    public AudioClip bragPopupOpenedAudio;
    public MeshRenderer brokenAvatar;
    #endregion

    #region state
    /// <summary>
    /// Set by ShowBraggingDialog and read later by BragClicked, so the dialog must be shown before
    /// brag can be clicked.
    /// </summary>
    protected ISocialEntry friendToBrag;
    protected int scoreSelf;
    Texture2D friendToBragAvatar;
    #endregion

    public System.Action OnCloseListener { get; set; }

    public void ShowBraggingDialog(ISocialEntry friendEntry, int selfScore) {
        friendToBrag = friendEntry;
        scoreSelf = selfScore;

        gameObject.SetActive (true);
        close.InputEnabled = true;
        brag.InputEnabled = true;
        friendPicture.gameObject.SetActive (true);
        brokenAvatar.gameObject.SetActive (false);
        UtilityFunctions.OptionalPlayAudio (bragPopupOpenedAudio);

        if (friendToBrag != null) {
            friendName.Text = friendToBrag.Name;
            int tournamentWeeklyScoreForFriend = Singleton<GameController>.Instance.WeeklyTournament.GetScoreForId(friendToBrag.UserInformation);
            // "N0" adds group separators and drops decimals, e.g. 12345 becomes "12,345" in an
            // English culture.
            friendScore.Text = tournamentWeeklyScoreForFriend.ToString("N0");
            friendToBragAvatar = friendToBrag.TryToGetUserAvatar();
            if(friendToBragAvatar != null) {
                friendPicture.material.mainTexture = friendToBragAvatar;
            }
        }

        // Removing before adding keeps exactly one subscription when the dialog is shown
        // repeatedly, so one click runs BragClicked once.
        brag.InputReceiverClickedListeners -= BragClicked;
        brag.InputReceiverClickedListeners += BragClicked;

        close.InputReceiverClickedListeners -= CloseClicked;
        close.InputReceiverClickedListeners += CloseClicked;
    }

    #region myclickcallbacks
    protected void CloseClicked(BasicInputReceiver ir) {
        SceneSingleton<MonsuAnalytics>.Instance.BragShown ("Brag not sent");
        gameObject.SetActive (false);
        if(OnCloseListener != null)
            OnCloseListener();
    }

    protected void BragClicked(BasicInputReceiver ir) {
        SceneSingleton<MonsuAnalytics>.Instance.BragShown ("Brag sent");
        Singleton<GameController>.Instance.ServerHandler.SendBrag (friendToBrag.UserInformation, scoreSelf, null);
        // Both buttons stay disabled until the next ShowBraggingDialog, so no second brag or close
        // starts while the hit sequence runs.
        close.InputEnabled = false;
        brag.InputEnabled = false;
        StartCoroutine(BragHitSequence());
    }
    #endregion

    #region animations
    IEnumerator WaitForAnimation() {
        animationToWaitFor.Play (bragHitAnimation.name);
        yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish (animationToWaitFor, bragHitAnimation.name));
    }

    IEnumerator BragHitSequence() {
        yield return StartCoroutine(WaitForAnimation());
        UtilityFunctions.OptionalPlayAudio(bragHitAudio);
        // ShowBraggingDialog undoes this swap the next time the dialog is shown.
        friendPicture.gameObject.SetActive (false);
        brokenAvatar.gameObject.SetActive (true);

        friendToBragAvatar = friendToBrag.TryToGetUserAvatar();
        if(friendToBragAvatar != null) {
            brokenAvatar.material.mainTexture = friendToBragAvatar;
        }

        // Keeps the broken avatar visible for one second before the dialog hides and the close
        // listener runs.
        yield return new WaitForSeconds (1f);

        gameObject.SetActive (false);
        if(OnCloseListener != null)
            OnCloseListener();
    }
    #endregion
}

/*
 * Shows one leaderboard row. Setup stores the social entry, score and rank, switches the medal,
 * banner and rank-text objects by rank, formats the score and resets the row to the non-self look.
 * SetAsSelf toggles the self styling and, through SetupRequestButton, the gift request button.
 * That button is hidden on the player's own row or while GiftRequestHandler reports a cooldown for
 * the user, and it is checked again once the request prompt answers.
 */
using UnityEngine;

public class PlayerListEntry : MonoBehaviour
{
    public LocalizedText playerName;
    public LocalizedText playerScore;
    public GameObject backGroundSelf;
    public GameObject backGroundNotSelf;
    public GameObject bannerSelf;
    public GameObject bannerOther;
    public GameObject first;
    public GameObject second;
    public GameObject third;
    public RequestHeartsPrompt requestPrompt;
    public FriendInfoButton friendInfoButton;
    public ScalableText rankText;
    public BasicUIButton sendGiftRequestButton;
    public ScalableText cooldownText;
    public SocialProfilePictureToRendererHandler pictureHandler;


    public int Score { get; private set; }

    public int Rank { get; private set; }
    public ISocialEntry Entry { get; private set; }
    protected bool isSelf;

    public void Setup(ISocialEntry userEntry, int score, int rank)
    {
        // A null entry leaves all earlier state and visuals unchanged.
        if (userEntry == null)
            return;
        
        Score = score;
        Rank = rank;
        Entry = userEntry;

        first.SetActive(Rank == 1);
        second.SetActive(Rank == 2);
        third.SetActive(Rank == 3);

        // Rank -1 means unranked and shows the banner with "-". Rank 0 or any other negative value
        // shows neither a medal nor a banner.
        bannerOther.SetActive(Rank > 3 || Rank == -1);

        rankText.Text = Rank == -1 ? "-" : Rank.ToString();
        rankText.gameObject.SetActive(Rank > 3 || Rank == -1);

        // Negative scores show as "0". Otherwise the score uses invariant grouping, so 1234567
        // shows as "1,234,567".
        playerScore.Text = Score < 0 ? "0" : Score.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
        playerName.Text = Entry.Name;

        SetAsSelf(false);

        // create profile pic
        pictureHandler.Entry = userEntry;

        //make sure only one instance of it exists
        sendGiftRequestButton.InputReceiverClickedListeners -= SendGiftRequestPressed;
        sendGiftRequestButton.InputReceiverClickedListeners += SendGiftRequestPressed;

        friendInfoButton.UserId = Entry.UserInformation;
    }

    public void SetAsSelf(bool val)
    {
        backGroundNotSelf.SetActive(!val);
        backGroundSelf.SetActive(val);
        // bannerSelf is touched only for ranks above 3, so on medal and unranked rows it keeps its
        // earlier state.
        if (Rank > 3)
        {
            bannerSelf.SetActive(val);
        }

        isSelf = val;
        SetupRequestButton();

    }
    protected void SetupRequestButton()
    {
        if (isSelf)
        {
            sendGiftRequestButton.gameObject.SetActive(false);
            return;
        }

        //cant send request if cooldown
        bool cooldownActive = Singleton<GameController>.Instance.GiftRequestHandler.HasCooldownActive(Entry.UserInformation);
        sendGiftRequestButton.gameObject.SetActive(!cooldownActive);
    }

    private void SendGiftRequestPressed(BasicInputReceiver ir)
    {
        requestPrompt.ShowRequest(Entry.UserInformation, RequestResponseReceived);
    }

    private void RequestResponseReceived(bool val)
    {
        // Unity's overloaded equality catches a row destroyed before the prompt answered.
        if (this == null)
            return;

        // Checks the cooldown again, which usually hides the button after a request was sent.
        SetupRequestButton();
    }
}

using UnityEngine;

/// <summary>
/// One line of the weekly tournament on the result screen: the player, a friend, or an invitation to invite friends.
/// </summary>
public class ScoreScreenTournamentEntry : MonoBehaviour
{
	public enum ScoreScreenTournamentEntryType
	{
		Self,
		OtherFriend,
		Invite
	}

	/// <summary>
	/// The position this line stands for on the result screen.
	/// </summary>
	public int position = 1;

	public ScalableText nameText;
	public ScalableText scoreText;
	public ScalableText positionText;
	public GameObject selfVisuals;
	public GameObject friendVisuals;
	public GameObject inviteVisuals;
	public GameObject nextToBeatVisuals;
	public Renderer avatarRenderer;

	public void SetEntryType(ScoreScreenTournamentEntryType type)
	{
		selfVisuals.SetActive(type == ScoreScreenTournamentEntryType.Self);
		friendVisuals.SetActive(type == ScoreScreenTournamentEntryType.OtherFriend);
		inviteVisuals.SetActive(type == ScoreScreenTournamentEntryType.Invite);
		scoreText.gameObject.SetActive(type != ScoreScreenTournamentEntryType.Invite);
		positionText.gameObject.SetActive(type != ScoreScreenTournamentEntryType.Invite);
	}

	public void SetName(string entryName)
	{
		nameText.Text = entryName;
	}

	public void SetScore(int score)
	{
		scoreText.Text = score.ToString("N0");
	}

	public void ShowCurrentPosition()
	{
		positionText.Text = position.ToString();
	}

	public void ShowOtherPosition(int rank)
	{
		positionText.Text = rank.ToString();
	}

	public void ShowNextToBeat()
	{
		nextToBeatVisuals.SetActive(true);
	}

	public void ShowUserEntry(ISocialEntry entry)
	{
		if (entry == null)
		{
			return;
		}

		Texture2D avatar = entry.TryToGetUserAvatar();
		if (avatar != null)
		{
			avatarRenderer.material.mainTexture = avatar;
		}
		else if (!entry.IsUserAvatarRetrieved())
		{
			entry.FetchUserAvatar();
		}
	}
}

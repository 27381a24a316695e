using Boomlagoon.Monsu.Analytics;
using UnityEngine;

/// <summary>
/// Shows the player's final position in last week's tournament and the prize won, from the tournament end message.
/// Claiming closes the dialog and removes the message.
/// </summary>
public class WeeklyTournamentEndDialog : BasicDialog
{
	public BasicUIButton claimButton;
	public ScalableText positionText;
	public ScalableText prizeText;

	protected Message message;

	protected override void Start()
	{
		base.Start();

		claimButton.InputReceiverClickedListeners -= ClaimClicked;
		claimButton.InputReceiverClickedListeners += ClaimClicked;
	}

	public void SetupFromMessage(Message m)
	{
		message = m;

		int position = GetPosition();
		positionText.Text = position > 0 ? position.ToString() : "-";
		prizeText.Text = m.Reward != null ? m.Reward.Amount.ToString("N0") : "0";
	}

	protected int GetPosition()
	{
		if (message == null || message.CustomData == null || !message.CustomData.ContainsKey("position"))
		{
			return -1;
		}
		return (int)message.CustomData.GetNumber("position");
	}

	private void ClaimClicked(BasicInputReceiver ir)
	{
		if (message != null)
		{
			SceneSingleton<MonsuAnalytics>.Instance.TournamentEnded(GetPosition(),
				Singleton<GameController>.Instance.SocialController.GetAllFriendsMonsuIds().Count,
				message.Reward != null ? message.Reward.Amount : 0);

			Singleton<GameController>.Instance.MessageHandler.ClaimMessage(message, null);
			message = null;
		}

		Close();
	}
}

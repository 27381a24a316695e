/*
 * Each frame, Update redraws the countdown to the next heart and closes the dialog as soon as the
 * heart storage is above zero. The buy button, the heart drag buttons and the ad button only start
 * server or shop calls. Their results reach the player through the storage, which Update keeps
 * checking. RefreshHeartDrags turns each drag button on or off by how many drags of that kind the
 * player owns.
 */
using System;
using UnityEngine;

/// <summary>
/// Shown when a run is started without hearts. Tells when the next heart comes and offers ways to get hearts now:
/// buying them, using a heart drag the player owns or watching an ad. Closes once the player has a heart again.
/// </summary>
public class NotEnoughHeartsDialog : BasicDialog
{
	public ScalableText nextHeartText;
	public ShopBuyButton buyHeartsButton;
	public BasicUIButton watchAdButton;

	/// <summary>
	/// Buttons using a heart drag, in the order of HeartDragType.
	/// </summary>
	public BasicUIButton[] heartDragButtons;
	public ScalableText[] heartDragCountTexts;

	/// <summary>
	/// Stops Update from calling Close again on every frame while the dialog hides with hearts
	/// still in storage; OnEnable clears it for the next opening.
	/// </summary>
	private bool closing;

	protected override void Start()
	{
		base.Start();

		buyHeartsButton.shop.PurchaseDoneListeners -= HeartsPurchased;
		buyHeartsButton.shop.PurchaseDoneListeners += HeartsPurchased;

		watchAdButton.InputReceiverClickedListeners -= WatchAdClicked;
		watchAdButton.InputReceiverClickedListeners += WatchAdClicked;

		for (int i = 0; i < heartDragButtons.Length; i++)
		{
			heartDragButtons[i].InputReceiverClickedListeners -= HeartDragClicked;
			heartDragButtons[i].InputReceiverClickedListeners += HeartDragClicked;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		closing = false;
		// The purchase type is set again on every enable, before the button state is built from
		// it.
		buyHeartsButton.type = PurchaseType.energySmall;
		buyHeartsButton.SetupButtonState();
		RefreshHeartDrags();
	}

	protected override void Update()
	{
		base.Update();

		// The seconds are floored before formatting, so 125.7 seconds shows as 2:05.
		TimeSpan span = TimeSpan.FromSeconds(Mathf.FloorToInt(Singleton<GameController>.Instance.GameTickets.GetTimeToRegenerateNextItem()));
		nextHeartText.Text = UtilityFunctions.GetLocalizationFunctionForIdentifier("HeartsDialogNextIn").Invoke(new object[] { span.Minutes + ":" + span.Seconds.ToString("D2") });

		if (!closing && Singleton<GameController>.Instance.GameTickets.CurrentAmountInStorage > 0)
		{
			closing = true;
			Close();
		}
	}

	protected void RefreshHeartDrags()
	{
		RegeneratingStorage tickets = Singleton<GameController>.Instance.GameTickets;
		// Counts are listed small, medium, big; the loop stops at the shorter of the two arrays,
		// and a button without a count text is just enabled or disabled.
		int[] dragCounts = { tickets.GetCurrentSmallDragAmount(), tickets.GetCurrentMediumDragAmount(), tickets.GetCurrentBigDragAmount() };

		for (int i = 0; i < heartDragButtons.Length && i < dragCounts.Length; i++)
		{
			heartDragButtons[i].InputEnabled = dragCounts[i] > 0;
			if (i < heartDragCountTexts.Length)
			{
				heartDragCountTexts[i].Text = dragCounts[i].ToString();
			}
		}
	}

	private void HeartDragClicked(BasicInputReceiver ir)
	{
		// Index is -1 when the sender is not one of the drag buttons; otherwise it becomes the
		// drag type sent to the server.
		int index = Array.IndexOf(heartDragButtons, ir as BasicUIButton);
		if (index < 0)
		{
			return;
		}

		// Input stays off until the server answers; the callback turns it back on and recounts the
		// drags whatever the outcome.
		InputEnabled = false;
		Singleton<GameController>.Instance.ServerHandler.UseHeartDrag((HeartDragType)index, () =>
		{
			InputEnabled = true;
			RefreshHeartDrags();
		});
	}

	private void WatchAdClicked(BasicInputReceiver ir)
	{
		VkSdk.Instance.PlayAd(AdWatched);
	}

	private void AdWatched(bool watched)
	{
		if (!watched)
		{
			return;
		}

		InputEnabled = false;
		// The result is ignored here: input comes back either way, and a gained heart closes the
		// dialog through Update.
		Singleton<GameController>.Instance.ServerHandler.WatchAddHeartAd(success =>
		{
			InputEnabled = true;
		});
	}

	private void HeartsPurchased(bool success, PurchaseType type)
	{
		// Only the drag counts are refreshed, whether or not the purchase succeeded.
		RefreshHeartDrags();
	}
}

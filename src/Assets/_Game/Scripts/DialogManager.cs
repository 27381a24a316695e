/*
 * Adds the in-game dialogs to DialogManager: resurrect, coin compensation, and one of two
 * not-enough-gems dialogs. VkSdk.Instance.useOriginNotEnoughGems picks which of the two is used.
 * Each Show method first configures its dialog and then pushes it with base.PushDialog. Start
 * subscribes to the purchase listener of the chosen gems dialog's shop, so a purchase there resets
 * the resurrect timer and its UI.
 */
using System;
using System.Collections;
using UnityEngine;

public class IngameDialogManager : DialogManager
{
	/// <summary>
	/// Resurrect dialog after the player dies. The player can buy more lives according to the player prefenrences on how much lives he has left for this level.
	/// </summary>
	public ResurrectDialog resurrect;

	public CompensateCoinsWithGemsDialogIngame compensateDialog;
	public NewNotEnoughGemDialogIngame newNotEnoughGemsDialog;
	public NotEnoughGemsDialogIngame notEnoughGemsDialog;

	protected override void Start()
	{
		base.Start();
		
		ViewSwitchAllowed = true;

		if (VkSdk.Instance.useOriginNotEnoughGems)
		{
			// The same flag picks the dialog in ShowNotEnoughGems, so only the dialog that can be
			// shown gets this listener. The success flag is ignored, so the timer resets after any
			// purchase result.
			notEnoughGemsDialog.shopLogic.PurchaseDoneListeners += (bool success, PurchaseType type) =>
			{
				resurrect.ResetResurrectTimerAndUI();
			};
		}
		else
		{
			newNotEnoughGemsDialog.shopLogic.PurchaseDoneListeners += (bool success, PurchaseType type) =>
			{
				resurrect.ResetResurrectTimerAndUI();
			};
		}
	}

	public void ShowResurrectDialog(Action<bool> accept, Action decline, GameConfigurationData.ResourceCost cost, bool clearTime, int resurrectCount)
	{
		resurrect.SetListeners(accept, decline);
		resurrect.SetCost(cost);
		resurrect.DisplayPowerupIcon(resurrectCount);

		// With clearTime false the timer is not reset here before the dialog is pushed.
		if (clearTime)
		{
			resurrect.ResetResurrectTimerAndUI();
		}

		base.PushDialog(resurrect);
	}

	public void ShowNotEnoughGems(int cost)
	{
		if (VkSdk.Instance.useOriginNotEnoughGems)
		{
			notEnoughGemsDialog.Setup(cost);
			base.PushDialog(notEnoughGemsDialog);
		}
		else
		{
			newNotEnoughGemsDialog.Setup(cost);
			base.PushDialog(newNotEnoughGemsDialog);
		}
	}

	public void ShowCompensateDialog(int coinsMissing, int gems, Action accept, Action decline)
	{
		compensateDialog.Setup(coinsMissing, gems, accept, decline);

		base.PushDialog(compensateDialog);
	}

	/// <summary>
	/// Replaces the base coroutine with one that ends at once.
	/// </summary>
	protected override IEnumerator DialogsShown(bool value)
	{
		yield break;
	}
}

using UnityEngine;

/// <summary>
/// Ingame version of the dialog offering the gem pack that covers the missing gems. Closes once a pack was bought.
/// </summary>
public class NotEnoughGemsDialogIngame : BasicPausedDialog
{
	public CurrencyShopLogic shopLogic;
	public NotEnoughGemsDialogCommonLogic commonLogic;

	protected override void Start()
	{
		base.Start();

		shopLogic.PurchaseDoneListeners -= PurchaseDone;
		shopLogic.PurchaseDoneListeners += PurchaseDone;
	}

	public void Setup(int cost)
	{
		commonLogic.DetermineRightGraphics(cost);
	}

	private void PurchaseDone(bool success, PurchaseType type)
	{
		if (success)
		{
			Close(null);
		}
	}
}

using UnityEngine;

/// <summary>
/// Offers the gem pack that covers the gems missing for a purchase. Closes once a pack was bought.
/// </summary>
public class NotEnoughGemsDialog : BasicDialog
{
	public NotEnoughGemsDialogCommonLogic commonLogic;

	protected override void Start()
	{
		base.Start();

		commonLogic.DialogFinishedPurchaseListeners -= PurchaseFinished;
		commonLogic.DialogFinishedPurchaseListeners += PurchaseFinished;
	}

	public void Setup(int cost)
	{
		commonLogic.DetermineRightGraphics(cost);
	}

	private void PurchaseFinished(bool success, PurchaseType type)
	{
		if (success)
		{
			Close();
		}
	}
}

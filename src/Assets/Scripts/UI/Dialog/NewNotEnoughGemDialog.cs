/*
 * Setup records the full gem cost, shows the shortfall and points every pack button at this
 * dialog's shop; each completed purchase then rechecks the wallet against that full cost.
 */
using UnityEngine;

/// <summary>
/// Tells how many gems are missing and offers the gem packs. Closes once enough gems were bought.
/// </summary>
public class NewNotEnoughGemDialog : BasicDialog
{
	public CurrencyShopLogic shopLogic;
	public ShopBuyButton[] gemPackButtons;
	public ScalableText missingAmountText;

	protected int neededGems;

	protected override void Start()
	{
		base.Start();

		shopLogic.PurchaseDoneListeners -= PurchaseDone;
		shopLogic.PurchaseDoneListeners += PurchaseDone;
	}

	public void Setup(int cost)
	{
		neededGems = cost;
		// Example: a cost of 120 with 50 gems in the wallet shows 70 missing.
		int missing = cost - Singleton<GameState>.Instance.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS);
		missingAmountText.Text = UtilityFunctions.GetLocalizationFunctionForIdentifier("GemDialogYouAreMissing").Invoke(new object[] { missing });

		foreach (ShopBuyButton button in gemPackButtons)
		{
			button.shop = shopLogic;
			button.SetupButtonState(false);
		}
	}

	private void PurchaseDone(bool success, PurchaseType type)
	{
		// Checks the whole cost rather than the shortfall shown, so buying a pack that still
		// leaves the player short keeps the dialog open.
		if (success && Singleton<GameState>.Instance.Wallet.CanAfford(Wallet.Currency.GEMS, neededGems))
		{
			Close();
		}
	}
}

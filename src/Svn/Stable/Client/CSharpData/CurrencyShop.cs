using System.Collections;
using UnityEngine;

/// <summary>
/// Shop selling gems, coins and hearts. Its buttons buy through the shop logic; a purchase the player cannot
/// afford leads to the not enough gems dialog.
/// </summary>
public class CurrencyShop : BasicDialog
{
	public CurrencyShopLogic shopLogic;
	public ShopBuyButton[] buyButtons;
	public PurchaseParticleLogic particleLogic;

	protected override void Start()
	{
		base.Start();

		shopLogic.PurchaseDoneListeners -= PurchaseDone;
		shopLogic.PurchaseDoneListeners += PurchaseDone;
		shopLogic.NotEnoughCurrencyListeners -= NotEnoughCurrency;
		shopLogic.NotEnoughCurrencyListeners += NotEnoughCurrency;
	}

	public override IEnumerator Show()
	{
		RefreshButtons();

		yield return StartCoroutine(base.Show());
	}

	protected void RefreshButtons()
	{
		foreach (ShopBuyButton button in buyButtons)
		{
			button.shop = shopLogic;
			button.SetupButtonState();
		}
	}

	private void PurchaseDone(bool success, PurchaseType type)
	{
		if (success && particleLogic != null)
		{
			particleLogic.PlayParticlesForType(type);
		}

		RefreshButtons();
	}

	private void NotEnoughCurrency(PurchaseType type)
	{
		GameConfigurationData.NonIapPurchaseData data = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type) as GameConfigurationData.NonIapPurchaseData;
		if (data != null)
		{
			SceneSingletonRequireExisting<MainMenuController>.Instance.NotEnoughGems(data.purchaseCost);
		}
	}
}

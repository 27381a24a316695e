/*
 * Sets the dialog up for one consumable type: its localized name and description, and the purchase
 * types of its two buy buttons. It listens for purchases on the buttons' shop. A successful
 * purchase of either current type activates the consumable for the next run and closes the dialog.
 */
using UnityEngine;

/// <summary>
/// Details of one consumable with the buttons to buy one or three of it. A bought consumable is used in the next run.
/// </summary>
public class ConsumableBuyDialog : BasicDialog
{
	public ScalableText nameText;
	public ScalableText descriptionText;
	public ShopBuyButton buyOneButton;
	public ShopBuyButton buyThreeButton;

	protected ConsumablesStorage.ConsumableType consumable;

	protected override void Start()
	{
		base.Start();

		// Removing before adding keeps the listener from being added twice if Start runs again.
		buyOneButton.shop.PurchaseDoneListeners -= PurchaseDone;
		buyOneButton.shop.PurchaseDoneListeners += PurchaseDone;
		// If both buttons share one shop, subscribing once keeps PurchaseDone from running twice
		// for a single purchase.
		if (buyThreeButton.shop != buyOneButton.shop)
		{
			buyThreeButton.shop.PurchaseDoneListeners -= PurchaseDone;
			buyThreeButton.shop.PurchaseDoneListeners += PurchaseDone;
		}
	}

	public void Setup(ConsumablesStorage.ConsumableType type)
	{
		consumable = type;

		string textId = GetTextIdentifier(type);
		nameText.Text = UtilityFunctions.GetLocalizedStringForIdentifier(textId);
		descriptionText.Text = UtilityFunctions.GetLocalizedStringForIdentifier(textId + "Desc");

		// e.g. DashBoost is bought as dashBoostConsumable1 and dashBoostConsumable3
		string purchaseName = char.ToLowerInvariant(type.ToString()[0]) + type.ToString().Substring(1) + "Consumable";
		buyOneButton.type = UtilityFunctions.StringToEnum(purchaseName + "1", PurchaseType.cardBoostConsumable1);
		// The second argument of StringToEnum is the card boost purchase of the same count.
		buyThreeButton.type = UtilityFunctions.StringToEnum(purchaseName + "3", PurchaseType.cardBoostConsumable3);
		buyOneButton.SetupButtonState();
		buyThreeButton.SetupButtonState();
	}

	private static string GetTextIdentifier(ConsumablesStorage.ConsumableType type)
	{
		switch (type)
		{
			case ConsumablesStorage.ConsumableType.CardBoost:
				return "ConsumableItemCardBuff";
			case ConsumablesStorage.ConsumableType.MissionBoost:
				return "ConsumableItemMissionHelper";
			case ConsumablesStorage.ConsumableType.MagnetBoost:
				return "ConsumableItemMagnet";
			case ConsumablesStorage.ConsumableType.DashBoost:
				return "ConsumableItemStartDash";
			default:
				// PowerupBoost, and any type not listed above, uses the power-up text.
				return "ConsumableItemPowerupBuff";
		}
	}

	private void PurchaseDone(bool success, PurchaseType type)
	{
		// The shop reports every purchase, so only successful ones of this dialog's two current
		// types count.
		if (!success || (type != buyOneButton.type && type != buyThreeButton.type))
		{
			return;
		}

		Singleton<GameController>.Instance.ConsumableManager.ActivateConsumable(consumable);
		Close();
	}
}

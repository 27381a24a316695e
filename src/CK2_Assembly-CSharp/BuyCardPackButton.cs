/*
 * A button that shows the price of one purchase type and asks the shop to buy a card pack when
 * clicked. On enable it reads the purchase data for type. Non-IAP data shows the coin or gem price
 * graphics with the cost, and IAP data shows the store price string.
 */
using JetBrains.Annotations;
using UnityEngine;

public class BuyCardPackButton : GrayOnDisableButton {

    public CardShop shop;
    public CardShop.CardPackType cardPack;
    public PurchaseType type;
    public CardShopPrice coinPriceGraphics;
    public CardShopPrice gemPriceGraphics;
    public CardShopPrice IAPPriceGraphics;

    protected override void OnEnable()
    {
        base.OnEnable();

        var purchaseData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type);
        if (!purchaseData.isIap)
        {
            var nonIapData = purchaseData as GameConfigurationData.NonIapPurchaseData;

            if (nonIapData.currencyName == Wallet.Currency.COINS)
            {
                coinPriceGraphics.Show();
                coinPriceGraphics.SetText(nonIapData.purchaseCost);
            }
            else if (nonIapData.currencyName == Wallet.Currency.GEMS)
            {
                gemPriceGraphics.Show();
                gemPriceGraphics.SetText(nonIapData.purchaseCost);
            }
        }
        else if (purchaseData.isIap)
        {
            var iapData = purchaseData as GameConfigurationData.IapPurchaseData;
            IAPPriceGraphics.Show();
            IAPPriceGraphics.SetText(iapData.priceString);
        }
    }

    public override void OnEndClick(bool hit, Vector2 position, Ray ray)
    {
        base.OnEndClick(hit, position, ray);

        // The shown price comes from type, but the bought pack comes from cardPack, and the two
        // fields are set independently.
        if (WasElementClicked(hit))
        {
            shop.BuyCardPack(cardPack);
        }
    }
}

/*
 * Runs one card-pack purchase and reports the result. BuyCardPack maps the pack to a PurchaseType
 * and picks a path from the configured purchase data. IAP goes straight to the server, while
 * non-IAP first runs the main menu's coin and gem buy sequence and then asks the server. Both
 * server replies go to BuyCardsDone, which raises the pack events and hands the result to the
 * stored callback, and then to analytics for the requested type.
 */
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;
using Debug = UnityEngine.Debug;

public class CardBuyLogic
{
    /// <summary>
    /// Holds the caller's callback for the pending purchase. A new BuyCardPack call overwrites it,
    /// and BuyCardsDone clears it after use, so it fires at most once.
    /// </summary>
    private System.Action<bool, PurchaseType, List<string>> purchaseDoneCallback = null;

    public void BuyCardPack(CardShop.CardPackType pack, System.Action<bool, PurchaseType, List<string>> callback)
    {
        purchaseDoneCallback = callback;
        var type = CardPackToPurchaseType(pack);
        var purchaseData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type);
        var isIAP = purchaseData is GameConfigurationData.IapPurchaseData;
        if (isIAP)
        {
            BuyIapCardPack(type);
        }
        else
        {
            BuyCardPackNonIap(type);
        }
    }

    public static PurchaseType CardPackToPurchaseType(CardShop.CardPackType pack)
    {
        switch (pack)
        {
            case CardShop.CardPackType.Common:
                return PurchaseType.cardPackCommon;
            case CardShop.CardPackType.Rare:
                return PurchaseType.cardPackRare;
            case CardShop.CardPackType.Epic:
                return PurchaseType.cardPackEpic;
            default:
                // Any other pack value maps to gemSmall.
                return PurchaseType.gemSmall;
        }
    }

    private void BuyIapCardPack(PurchaseType type)
    {
        Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(
                LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen();
        Singleton<GameController>.Instance.ServerHandler.DoIapCards(type, (success, purchType, cards) =>
        {
            BuyCardsDone(success, purchType, cards);
            SendCardPurchaseAnalytics(type);
        }); //response sent async
    }

    private void BuyCardPackNonIap(PurchaseType type)
    {
        var purchaseData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type) as GameConfigurationData.NonIapPurchaseData;
        Wallet.Currency currency = purchaseData.currencyName;

        // The buy sequence hands back coins, gems and a third amount, and only coins and gems are
        // forwarded.
        SceneSingletonRequireExisting<MainMenuController>.Instance.DoNonIapBuySequence(currency, purchaseData.purchaseCost, (c, g, h) => { BuyNonIapCards(type, c, g); });
    }

    private void BuyNonIapCards(PurchaseType type, int coins, int gems)
    {
        Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(
            LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen();
        Singleton<GameController>.Instance.ServerHandler.BuyCardsPack(type, (success, purchType, cards) =>
        {
            BuyCardsDone(success, purchType, cards);
            // Analytics use the requested type, while BuyCardsDone gets the type reported by the
            // server.
            SendCardPurchaseAnalytics(type, coins, gems);
        }); //response sent async
    }

    private void BuyCardsDone(bool success, PurchaseType type, List<string> cards)
    {
        if (success)
        {
            // BoosterPackBought is raised for every successful purchase, plus one tier event for
            // common, rare or epic packs; other types raise only the general event.
            Singleton<EventController>.Instance.EventOccurred(GameEvent.BoosterPackBought);
            switch (type)
            {
                case PurchaseType.cardPackCommon:
                    Singleton<EventController>.Instance.EventOccurred(GameEvent.CommonBoosterPackBought);
                    break;
                case PurchaseType.cardPackRare:
                    Singleton<EventController>.Instance.EventOccurred(GameEvent.RareBoosterPackBought);
                    break;
                case PurchaseType.cardPackEpic:
                    Singleton<EventController>.Instance.EventOccurred(GameEvent.EpicBoosterPackBought);
                    break;
            }
        }

        // This runs for failures as well as successes.
        if (purchaseDoneCallback != null)
        {
            purchaseDoneCallback(success, type, cards);
            purchaseDoneCallback = null;
        }
    }

    private void SendCardPurchaseAnalytics(PurchaseType type, int coinsUsed = 0, int gemsUsed = 0)
    {
        var purchData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type) as GameConfigurationData.NonIapPurchaseData;

        // IAP purchase data does not cast to NonIapPurchaseData, so IAP purchases send no
        // analytics here.
        if (purchData == null) return;

        if (purchData.currencyName == Wallet.Currency.GEMS)
        {
            SceneSingleton<MonsuAnalytics>.Instance.ItemPurchasedWithGems(type.ToString(),
                purchData.purchaseCost);
        }
        else if (purchData.currencyName == Wallet.Currency.COINS)
        {
            SceneSingleton<MonsuAnalytics>.Instance.ItemPurchasedWithCoins(type.ToString(),
                purchData.purchaseCost);
            // Gem conversion is reported only for coin-priced purchases that used gems. For
            // example, gemsUsed 5 also reports 5 converted gems.
            if (gemsUsed > 0)
            {
                SceneSingleton<MonsuAnalytics>.Instance.GemsConvertedToCoins(gemsUsed);
            }
        }
    }

}

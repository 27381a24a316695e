/*
 * Android purchase handler that reads item data from the game configuration and runs payments
 * through VkSdk. It is always initialized immediately. Only one purchase is tracked at a time:
 * DoIapPurchase stores the type and callback in fields, and SdkPayCallback reads them back when
 * the SDK answers. A newer purchase overwrites both fields. Missing-order checks go to the SDK,
 * and its results are passed to the server handler with CheckMissingOrder as the follow-up.
 */
using UnityEngine;

using Boomlagoon.Analytics;

public class AndroidIapHandler : IapHandler
{
    PurchaseType mCurrPurchaseType;
    System.Action<PurchaseType, bool, string, string> mPurchaseCallback;
    public override bool IsInitialized { get; protected set; }
    public override void Initialize(System.Action<bool, string> callback)
    {
        IsInitialized = true;
        if (callback != null)
            callback(true, string.Empty);
    }
    /// <summary>
    /// A missing config entry yields price "0" with a null currency. Otherwise priceString must
    /// contain at least two space-separated parts, or indexing res[1] throws; for "x 6" the price
    /// returned is "6". The currency is always CNY.
    /// </summary>
    public override Pair<string, Currency> GetPriceForIap(PurchaseType type)
    {
        GameConfigurationData.IapPurchaseData purchaseData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type) as GameConfigurationData.IapPurchaseData;
        if (purchaseData == null)
            return new Pair<string, Currency>("0", null);

        var res = purchaseData.priceString.Split(' ');
        var cur = new Currency("CNY");
        return new Pair<string, Currency>(res[1], cur);
    }

    public override void DoIapPurchase(PurchaseType type, System.Action<PurchaseType, bool, string, string> callBack)
    {
        mCurrPurchaseType = type;
        GameConfigurationData.IapPurchaseData purchaseData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type) as GameConfigurationData.IapPurchaseData;
        if (purchaseData != null)
        {
            var priceStrings = purchaseData.priceString.Split(' ');

            mPurchaseCallback = callBack;
            // The callback is stored only on this path, so when config data is missing the caller
            // is answered directly below without touching the pending purchase fields.
            VkSdk.Instance.Pay(SdkPayCallback, mCurrPurchaseType.ToString(), purchaseData.googleIapId, purchaseData.chIapId, purchaseData.descID, 0f, string.Empty);
        }
        else
        {
            if (callBack != null)
                callBack(type, false, string.Empty, string.Empty);
        }
    }

    private void SdkPayCallback(bool flag, string msg, string msg02)
    {
        if (mPurchaseCallback != null)
        {
            mPurchaseCallback(mCurrPurchaseType, flag, msg, msg02);
        }
    }

    public override void CheckMissingOrder()
    {
        VkSdk.Instance.CheckMissingOrder(SdkCheckMissingOrderCallback);
    }

    /// <summary>
    /// CheckMissingOrder is passed as the continuation, so the server handler can start another SDK
    /// check after it processes the list.
    /// </summary>
    private void SdkCheckMissingOrderCallback(string missingOrders)
    {
        Singleton<GameController>.Instance.ServerHandler.HandleMissingOrder(missingOrders, CheckMissingOrder);
    }
}

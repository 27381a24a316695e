/*
 * Connects the game's purchase configuration to native iOS store calls. Initialize gathers Apple
 * product ids, makes sure a persistent IosIapAgent points back to this handler, and asks the
 * native side to load the products. Product data that comes back through the agent fills each
 * entry's priceString. DoIapPurchase stores the type and callback that the later completion or
 * failure reply uses, so only one purchase is tracked at a time.
 */
using UnityEngine;

using System.Collections.Generic;
using Boomlagoon.Analytics;
using System.Text;
using System;
using System.Runtime.InteropServices;

public class IosIapHandler : IapHandler
{
    private System.Action<bool, string> mInitializeCallback;
    private System.Action<PurchaseType, bool, string, string> mPurchaseCallback;
    private PurchaseType mCurrPurchaseType;

    [DllImport ("__Internal")]
    public static extern void DoInitializeIAP(string[] identifiers, int count);
    [DllImport("__Internal")]
    public static extern void DoPurchaseIAP(string identifier);

    public override bool IsInitialized { get; protected set; }

    public override void Initialize(System.Action<bool, string> callback)
    {
        mInitializeCallback = callback;

        var iapProductIds = new List<string>();
        // Relies on enum order: every value from gemSmall through eventShopAvatar01 is tried, and
        // types without IapPurchaseData are skipped.
        for (PurchaseType type = PurchaseType.gemSmall; type <= PurchaseType.eventShopAvatar01; ++type)
        {
            GameConfigurationData.IapPurchaseData purchaseData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type) as GameConfigurationData.IapPurchaseData;
            if (purchaseData != null)
            {
                iapProductIds.Add(purchaseData.appleIapId);
            }
        }

        // Reusing the object found by name keeps one agent across repeated Initialize calls, and
        // DontDestroyOnLoad keeps it alive through scene loads.
        GameObject objAgent = GameObject.Find("IosIapAgent");
        if (objAgent == null)
        {
            objAgent = new GameObject("IosIapAgent");
            GameObject.DontDestroyOnLoad(objAgent);
        }

        IosIapAgent agent = objAgent.GetComponent<IosIapAgent>();
        if (agent == null)
        {
            agent = objAgent.AddComponent<IosIapAgent>();
        }

        if (agent != null)
        {
            agent.SetHandler(this);
        }

        DoInitializeIAP(iapProductIds.ToArray(), iapProductIds.Count);
    }

    public void OnGetIapInformations(ProductInfo[] infos)
    {
        // Set even when no products came back, so it means the store replied, not that it
        // succeeded.
        IsInitialized = true;

        bool suc = infos.Length > 0;
        if (suc)
        {
            for (PurchaseType i = PurchaseType.gemSmall; i <= PurchaseType.eventShopAvatar01; ++i)
            {
                GameConfigurationData.IapPurchaseData tmpPurchaseData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(i) as GameConfigurationData.IapPurchaseData;
                if (tmpPurchaseData != null)
                {
                    foreach (ProductInfo info in infos)
                    {
                        if (info.identifier == tmpPurchaseData.appleIapId)
                        {
                            // Stored as symbol, space, price, so a ￥ symbol and a price of 6 give
                            // "￥ 6"; GetPriceForIap splits this on the space.
                            tmpPurchaseData.priceString = string.Format("{0} {1}", info.symbol, info.price);
                            break;
                        }
                    }
                }
            }
        }

        // The message is always empty; only the flag signals failure.
        if (mInitializeCallback != null)
            mInitializeCallback(suc, string.Empty);
    }

    public override Pair<string, Currency> GetPriceForIap(PurchaseType type)
    {
        GameConfigurationData.IapPurchaseData purchaseData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type) as GameConfigurationData.IapPurchaseData;
        if (purchaseData == null)
            return new Pair<string, Currency>("0", null);

        // Reads the "symbol price" form. A yen sign maps to CNY, and any other symbol gives a null
        // currency.
        var res = purchaseData.priceString.Split(' ');
        var cur = res[0] == "￥" ? new Currency("CNY") : null;
        return new Pair<string, Currency>(res[1], cur);
    }

    public override void DoIapPurchase(PurchaseType type, System.Action<PurchaseType, bool, string, string> callBack)
    {
        // Recorded first so the native reply is reported under this type.
        mCurrPurchaseType = type;
        GameConfigurationData.IapPurchaseData purchaseData = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type) as GameConfigurationData.IapPurchaseData;
        if (purchaseData == null)
        {
            if (callBack != null)
                callBack(type, false, string.Empty, string.Empty);
        }
        else
        {
            // Replaces any earlier callback. A missing config entry fails at once with empty
            // strings.
            mPurchaseCallback = callBack;
            DoPurchaseIAP(purchaseData.appleIapId);
        }
    }

    public void OnIapComplete(string receipt, string orderId)
    {
        if (mPurchaseCallback != null)
        {
            // The receipt is encoded to bytes with the default encoding, then Base64-encoded as
            // the verification string.
            string verifyInfo = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(receipt));
            mPurchaseCallback(mCurrPurchaseType, true, orderId, verifyInfo);
        }
    }

    public void OnIapFailed(string error)
    {
        if (mPurchaseCallback != null)
        {
            // The native error text is not passed on.
            mPurchaseCallback(mCurrPurchaseType, false, string.Empty, string.Empty);
        }
    }

    public override void CheckMissingOrder()
    {

    }

    /// <summary>
    /// Filled from four consecutive comma-separated fields by IosIapAgent.
    /// </summary>
    public class ProductInfo
    {
        public string identifier;
        public float price;
        public string symbol;
        public string code;
    } 
}

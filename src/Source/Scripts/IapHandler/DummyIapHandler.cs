/*
 * Test purchase handler: it initializes at once, prices everything at "0" in an unknown currency,
 * and approves every purchase with a fixed test receipt.
 */
using UnityEngine;


public class DummyIapHandler : IapHandler 
{
    public override bool IsInitialized { get; protected set; }

    public override void Initialize(System.Action<bool, string> callback)
    {
        IsInitialized = true; 
        // Unlike the Android handler, callbacks here are invoked without a null check, so callers
        // must pass one.
        callback(true, string.Empty);
    }

    public override Pair<string, Boomlagoon.Analytics.Currency> GetPriceForIap(PurchaseType type)
    {
        return Pair.Of("0", Boomlagoon.Analytics.Currency.Unknown);
    }

    public override void DoIapPurchase(PurchaseType type, System.Action<PurchaseType, bool, string, string> callBack)
    {
        callBack(type, true, "test", "TESTING-RECEIPT");
    }

    public override void CheckMissingOrder()
    {
    }
}

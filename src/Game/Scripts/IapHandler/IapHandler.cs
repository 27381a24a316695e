/*
 * Abstract contract for platform in-app purchase handlers: initialize with a callback, look up an
 * item's price and currency, run a purchase reporting its outcome, and recheck missing orders.
 */
using UnityEngine;

using Boomlagoon.Analytics;

public abstract class IapHandler
{
    public abstract bool IsInitialized { get; protected set; }
    public abstract void Initialize(System.Action<bool, string> callback);
    public abstract Pair<string, Currency> GetPriceForIap(PurchaseType type);
    public abstract void DoIapPurchase(PurchaseType type, System.Action<PurchaseType, bool, string, string> callBack);
    /// <summary>
    /// Check for missing transations.
    /// </summary>
    public abstract void CheckMissingOrder();
}

/*
 * Base class for purchasable offer bundles. The purchase flag and the shown-run counter are stored
 * in MetaEventsHandler under keys made from the PurchaseType name plus a fixed suffix. Subclasses
 * decide eligibility, activation and the purchase flow. The base keeps the active flag and the
 * stored counters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class OfferBundle {
	public OfferManager.OfferBundleContents offerContents;
	/// <summary>
	/// Must be set before any of the storage methods run, since every key is built from its name.
	/// </summary>
	public PurchaseType offerToPurchase;
	protected OfferManager offerManager;
	protected bool isCurrentlyActive = false;

	protected OfferBundle(OfferManager manager)
	{
		offerManager = manager;
	}
	public virtual bool IsCurrentlyActive(){
		return isCurrentlyActive;
	}
	public virtual void Deactivate(){
		isCurrentlyActive = false;
	}

	public abstract void Initialize();

	/// <summary>
	/// Checks if an offer has been previously purchased, and therefore can not be purchased.
	/// </summary>
	/// <returns><c>true</c>, if offer has been purchased, <c>false</c> otherwise.</returns>
	public virtual bool IsPurchased()
	{
		string offername = offerToPurchase.ToString();
		// Only a stored value of exactly 1 counts as purchased. Any other value does not.
		if (Singleton<GameController>.Instance.MetaEventsHandler.GetMetaEventData(offername + "HasBeenPurchased") == 1)
		{
			return true;
		}
		return false;
	}
	public virtual void PurchasedSuccessfully()
	{
		string offername = offerToPurchase.ToString();
		// The purchase flag is committed at once. The run-count increment below leaves its change
		// pending.
		Singleton<GameController>.Instance.MetaEventsHandler.SetMetaEventData(offername + "HasBeenPurchased", 1);
		Singleton<GameController>.Instance.MetaEventsHandler.CommitPendingChanges();
	}

	public abstract void TryToActivate();

	public abstract bool IsEligibleToShow();

	public abstract void PurchaseOfferBundle(Action<bool, PurchaseType, List<string>> callback);

	protected virtual void IncrementRunCount()
	{
		string offername = offerToPurchase.ToString();
		// Reads the count, adds one and writes it back. The result stays pending until a later
		// commit.
		Singleton<GameController>.Instance.MetaEventsHandler.SetMetaEventData(offername + "RunCountSinceShown", Singleton<GameController>.Instance.MetaEventsHandler.GetMetaEventData(offername + "RunCountSinceShown") + 1);
	}

	protected virtual void ClearRunCount()
	{
		string offername = offerToPurchase.ToString();
		// The reset to zero is committed immediately, unlike the increment.
		Singleton<GameController>.Instance.MetaEventsHandler.SetMetaEventData(offername + "RunCountSinceShown", 0);
		Singleton<GameController>.Instance.MetaEventsHandler.CommitPendingChanges();
	}
}

/*
 * An extra offer bundle for players who have already made a purchase. It becomes eligible once
 * they reach weekly mission index 6 and have 20 counted runs since it was last shown. Runs are not
 * counted while any offer was shown in the last 24 hours.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LimitedTimeOffer : OfferBundle
{
	public OfferVisuals offerVisuals;

	public int RunsWithoutShowing
	{
		get {
			// The counter is keyed by the purchase type's name plus a fixed suffix, so each offer
			// type keeps its own count.
			return Singleton<GameController>.Instance.MetaEventsHandler.GetMetaEventData(offerToPurchase + "RunCountSinceShown");
		}
	}

	public LimitedTimeOffer(OfferManager manager) : base (manager)
	{
		
	}

	public override void Initialize()
	{
		offerToPurchase = PurchaseType.offerBundle2;
		offerContents = offerManager.GetOfferBundleContents(offerToPurchase);
		// Removing before adding keeps exactly one subscription if Initialize runs more than once.
		offerManager.RunCountIncrementers -= IncrementRunCount;
		offerManager.RunCountIncrementers += IncrementRunCount;
	}

	public override void TryToActivate()
	{
		if (!IsEligibleToShow())
		{
			return;
		}
		isCurrentlyActive = true;
		ClearRunCount();
		offerManager.OfferActivated( this );
	}

	public override void PurchaseOfferBundle(Action<bool, PurchaseType, List<string>> callback)
	{
		offerManager.Purchase(this, callback);
	}

	protected override void IncrementRunCount()
	{
		if (! Singleton<GameController>.Instance.MetaProfile.HasUserMadePurchases)
		{
			return;
		}

		foreach (KeyValuePair<PurchaseType, OfferBundle> ofr in offerManager.GetOffers())
		{
			DateTime dt;
			if (offerManager.GetOfferedBundles().TryGetValue(ofr.Value.offerToPurchase, out dt))
			{
				// An offer shown 30 hours ago gives 30 and does not block counting, and neither
				// does a future timestamp, which gives a negative value.
				double hoursDiff = (Singleton<TimeManager>.Instance.GetCurrentTime() - dt).TotalHours;
				if (hoursDiff <= 24)
				{
					if (hoursDiff >= 0)
					{
						return;
					}
				}
			}
		}
		base.IncrementRunCount();
	}

	public override bool IsEligibleToShow()
	{
		if (IsPurchased())
		{
			return false;
		}
		if (Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex < 6)
		{
			return false;
		}
		if (!Singleton<GameController>.Instance.MetaProfile.HasUserMadePurchases)
		{
			return false;
		}
		if (RunsWithoutShowing < 20)
		{
			return false;
		}
		return true;
	}
}

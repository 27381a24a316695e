/*
 * Holds the purchasable offer bundles and the server data about them. Refresh runs whenever the
 * user meta profile reports an update and rebuilds the two offer objects, keyed by purchase type.
 * TryToActivateOffers lets those offers try to show themselves. An offer that shows reports back
 * through OfferActivated, which notifies the server, records the time and raises OfferListeners.
 * The load methods fill bundle contents and past offer times from server JSON, and Purchase hands
 * the request to the server handler.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Boomlagoon.Monsu.Analytics;

public class OfferManager
{
	public delegate void ActivatingOffer(OfferBundle offer);
	public event ActivatingOffer OfferListeners;

	public delegate void IncrementRunCounts();
	public event IncrementRunCounts RunCountIncrementers;

	private readonly Dictionary<PurchaseType, OfferBundle> offers =  new Dictionary<PurchaseType, OfferBundle>();
	private readonly Dictionary<OfferBundle, PurchaseType> offerToPurchaseTypeDictionary = new Dictionary<OfferBundle, PurchaseType>();
	private readonly Dictionary<PurchaseType, OfferBundleContents> purchaseTypeToContentDictionary = new Dictionary<PurchaseType, OfferBundleContents>();

	public Dictionary<PurchaseType,DateTime> BundlesAlreadyOffered { get; private set; }

	public class OfferBundleContents
	{
		public List<Reward> contents;

		public OfferBundleContents(List<Reward> contentList)
		{
			contents = contentList;
		}
	}

	public OfferManager(UserMetaProfile metaProfile)
	{
		BundlesAlreadyOffered = new Dictionary<PurchaseType,DateTime>();
		// Removing first keeps Refresh registered at most once on this profile.
		metaProfile.MetaProfileUpdatedListeners -= Refresh;
		metaProfile.MetaProfileUpdatedListeners += Refresh;
	}

	public void Refresh()
	{
		offers.Clear();

		StarterPackOffer starterPack = new StarterPackOffer(this);
		// Each bundle is placed in offers before its Initialize runs.
		offers.Add(PurchaseType.offerBundle1, starterPack);
		starterPack.Initialize();

		LimitedTimeOffer limitedTimeOffer = new LimitedTimeOffer(this);
		offers.Add(PurchaseType.offerBundle2, limitedTimeOffer);
		limitedTimeOffer.Initialize();

		foreach(var offerDict in offers)
		{
			// The reverse map gets an entry for each newly built bundle object on every Refresh.
			offerToPurchaseTypeDictionary.Add(offerDict.Value, offerDict.Key);
		}
	}

	//Because using cross-scene listeners (NGUI eventlisteners) the offer background and content might not be in the same scene and thus not know if they need to increment
	//because in the scene. Therefore a kind of static listeners implementation was needed.
	public void TryAddRunCountToOffers()
	{
		// The event is null when nothing has subscribed, so it is only invoked when at least one
		// incrementer exists.
		if(RunCountIncrementers != null)
		{
			RunCountIncrementers();
		}
	}

	public OfferBundle GetOffer(PurchaseType offerID)
	{
		OfferBundle offerBundle;
		if(!offers.TryGetValue(offerID, out offerBundle))
		{
			return null;
		}

		return offerBundle;
	}

	public OfferBundle GetOfferByString(string offerIdentifier)
	{
		bool success;
		PurchaseType offerBundleId = UtilityFunctions.StringToEnum<PurchaseType>(offerIdentifier, out success, PurchaseType.gemSmall, true);
		// A name that doesn't parse returns null instead of falling back to the gemSmall offer.
		if (!success)
		{
			return null;
		}

		return GetOffer(offerBundleId);
	}

	//The server will return whether the purchase went through with the success boolean value. It will also decide if the purchase failed,
	//if it was already handled before and therefore ignored (bool handled).
	public void Purchase(OfferBundle offerBundle, Action<bool, PurchaseType, List<string>> callback)
	{
		Singleton<GameController>.Instance.ServerHandler.DoIapOfferBundle(offerBundle.offerToPurchase, callback);
	}

	public void OfferActivated(OfferBundle offer)
	{
		Singleton<GameController>.Instance.ServerHandler.BundleOfferShown(offer.offerToPurchase.ToString());

		// Overwrites any earlier time, so only the most recent showing is kept per purchase type.
		BundlesAlreadyOffered[offer.offerToPurchase] = Singleton<TimeManager>.Instance.GetCurrentTime();

		// The server call and timestamp happen regardless; the analytics report and listeners run
		// only when something is subscribed.
		if(OfferListeners != null)
		{
			SceneSingleton<MonsuAnalytics>.Instance.OfferBundleShownToPlayer(offer.offerToPurchase);
			OfferListeners(offer);
		}
	}

	public Dictionary<PurchaseType, OfferBundle> GetOffers()
	{
		return offers;
	}

	public void TryToActivateOffers()
	{
		//Don't want it to be shown together with custom sequences
		if(Singleton<CustomSequenceManager>.Instance.IsCustomSequenceActive())
		{
			return;
		}

		foreach(var offer in offers)
		{
			// The loop ends at the first offer found active, so an offer reached after it doesn't
			// try to activate in this call.
			if(offer.Value.IsCurrentlyActive())
			{
				return;
			}

			offer.Value.TryToActivate();
		}
	}

	public OfferBundleContents GetOfferBundleContents(PurchaseType offerID)
	{
		OfferBundleContents bundleContent;
		if (!purchaseTypeToContentDictionary.TryGetValue(offerID, out bundleContent))
		{
			return null;
		}
		return bundleContent;
	}

	public Dictionary<PurchaseType, DateTime> GetOfferedBundles()
	{
		return BundlesAlreadyOffered;
	}

	#region FromServer
	public void LoadOfferBundleContents(JSONObject response)
	{
		// Cleared on every load, so a response without "bundleOffers" leaves no contents at all.
		purchaseTypeToContentDictionary.Clear();

		if (response.ContainsKey("bundleOffers"))
		{
			JSONArray bundleContents = response.GetArray("bundleOffers");
			foreach (JSONValue offerBundle in bundleContents)
			{
				bool success;
				string bundleName = offerBundle.Obj.GetString("name");
				PurchaseType bundleID = UtilityFunctions.StringToEnum<PurchaseType>(bundleName, out success, PurchaseType.gemSmall, true);

				if (!success)
				{
					// Bundle names that don't parse are skipped entirely.
					continue;
				}
				JSONArray rewards = offerBundle.Obj.GetArray("rewards");
				List<Reward> rewardsList = new List<Reward>();

				foreach (JSONValue reward in rewards)
				{
					string resourceString = reward.Obj.GetString("Type");
					// Any fractional part of the amount is dropped by the int cast, e.g. 2.9
					// becomes 2.
					int resourceAmount = (int)reward.Obj.GetNumber("Amount");
					ResourceType resourceType = UtilityFunctions.StringToEnum<ResourceType>(resourceString, out success, default(ResourceType), true);

					if (!success)
					{
						// Unknown reward types are skipped, so a bundle can end up with fewer
						// rewards or an empty list.
						continue;
					}
					Reward newReward = new Reward(resourceType, resourceAmount, new List<string>());
					rewardsList.Add(newReward);
				}

				OfferBundleContents offerBundleContents = new OfferBundleContents (rewardsList);
				// Dictionary.Add throws if the same bundle name appears twice in one response.
				purchaseTypeToContentDictionary.Add(bundleID, offerBundleContents);
			}
		}
	}

	public void LoadBundlesAlreadyOffered(JSONObject json)
	{
		// Entries are merged into the existing map and never cleared, so bundles absent from the
		// response keep their earlier times.
		if (json.ContainsKey("offeredBundles"))
		{
			JSONArray offeredBundles = json.GetArray("offeredBundles");
			foreach (JSONValue bundle in offeredBundles)
			{
				string bundleIdString = bundle.Obj.GetString("bundleId");
				string timeString = bundle.Obj.GetString("timeLastOffered");

				bool success;
				PurchaseType purchaseId = UtilityFunctions.StringToEnum<PurchaseType>(bundleIdString, out success, PurchaseType.gemSmall, true);

				if(!success)
				{
					// This return ends the whole load, so entries after an unparsable id are not
					// read.
					return;
				}

				DateTime time;

				if(!DateTime.TryParse(timeString, out time))
				{
					Logger.Error("Couldn't parse time string from server response to DateTime", false);
				}

				// When parsing fails the logged error is followed by storing default(DateTime) for
				// this id.
				BundlesAlreadyOffered[purchaseId] = time;
			}
		}
	}

	#endregion
}

using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Starter pack offer merely uses the generic service for calculating when to activate it.
/// There needs to be specific options however, as the acquisition of it is not a simple 'kill x things' event...
/// </summary>
public class StarterPackOffer : OfferBundle
{
	public OfferVisuals offerVisuals;
	bool hasUserMadePurchases;

	#region Constructor and properties

	public StarterPackOffer(OfferManager manager) : base (manager)
	{
		
	}

	public int RunsWithoutShowing
	{
		get {
			return Singleton<GameController>.Instance.MetaEventsHandler.GetMetaEventData(offerToPurchase + "RunCountSinceShown");
		}
	}

	#endregion

	public override void Initialize()
	{
		offerToPurchase = PurchaseType.offerBundle1;
		offerContents = offerManager.GetOfferBundleContents(offerToPurchase);
		offerManager.RunCountIncrementers -= IncrementRunCount;
		offerManager.RunCountIncrementers += IncrementRunCount;
	}

	public override void TryToActivate()
	{
		if( !IsEligibleToShow() )
		{
			return;
		}
		isCurrentlyActive = true;
		ClearRunCount();
		offerManager.OfferActivated( this );
	}

	public override void PurchaseOfferBundle( Action<bool, PurchaseType, List<string>> callback )
	{
		offerManager.Purchase( this, callback );
	}

	public override bool IsEligibleToShow()
	{
		if( IsPurchased() )
		{
			return false;
		}
		if( Singleton<GameController>.Instance.MetaProfile.HasUserMadePurchases )
		{
			return false;
		}
		if( Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex < 6 )
		{
			return false;
		}

		if( RunsWithoutShowing < 20 )
		{
			return false;
		}

		return true;
	}

	protected override void IncrementRunCount()
	{

		if( Singleton<GameState>.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex < SceneSingletonRequireExisting<MainMenuController>.Instance.offerVisualHandler.FirstPurchaseOfferLevelGate )
		{
			return;
		}
		base.IncrementRunCount();
	}
}

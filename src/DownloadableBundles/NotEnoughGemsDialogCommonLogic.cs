/*
 * Sets up a dialog for a gem shortfall: it picks the gem pack to offer from the shortfall and
 * forwards shop purchase results. Start subscribes to the three buttons' shops,
 * DetermineRightGraphics arranges buttons and graphics for a cost, and each finished purchase is
 * reported to analytics and then to DialogFinishedPurchaseListeners.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;

public class NotEnoughGemsDialogCommonLogic : MonoBehaviour 
{
	public delegate void GemDialogFinishedPurchase( bool success, PurchaseType type );

	public event GemDialogFinishedPurchase DialogFinishedPurchaseListeners;

	public ShopBuyButton leftBuyGemButton;
	public GameObject[] leftGemGraphics;
	public PurchaseType[] gemPacksAvailableForPurchase;
	public ShopBuyButton centerBuyPackButton;
	public ShopBuyButton rightBuyGemButton;
	public LocalizedText missingAmountText;
	
	void Start()
	{
		// Removing before adding leaves one subscription per shop, even when buttons share a shop.
		leftBuyGemButton.shop.PurchaseDoneListeners -= PurchaseDone;
		leftBuyGemButton.shop.PurchaseDoneListeners += PurchaseDone;
		centerBuyPackButton.shop.PurchaseDoneListeners -= PurchaseDone;
		centerBuyPackButton.shop.PurchaseDoneListeners += PurchaseDone;
		rightBuyGemButton.shop.PurchaseDoneListeners -= PurchaseDone;
		rightBuyGemButton.shop.PurchaseDoneListeners += PurchaseDone;
	}

	public void DetermineRightGraphics(int cost)
	{
		// The shortfall is cost minus gem balance: a cost of 300 with 120 gems gives 180.
		int missingMoney = cost - Singleton<GameState>.Instance.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS);
		missingAmountText.Text = UtilityFunctions.GetLocalizationFunctionForIdentifier("GemDialogYouAreMissing").Invoke( new object[] { missingMoney } );
		List<float> allGemAmounts = new List<float>();

		//Disable all graphics
		foreach( var curGraphics in leftGemGraphics ) 
		{
			curGraphics.SetActive( false );
		}
		
		//Fetch all amount of gem packages
		foreach( PurchaseType curPurchaseType in gemPacksAvailableForPurchase )
		{
			allGemAmounts.Add(Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(curPurchaseType).amount);
		}
		
		//Determine which graphics should be shown

		bool leftPackShown = false;
		// The graphics and pack arrays share indices. With pack amounts 100, 500 and 1000, a
		// shortfall of 50 shows pack 0 on the first pass, 300 skips pack 0 and shows pack 1, and
		// 2000 matches none, which leaves leftPackShown false.
		for( int i = 0; i < allGemAmounts.Count; i++ ) 
		{
			//All packs too big
			if( missingMoney < allGemAmounts[0] ) 
			{
				leftGemGraphics[0].SetActive( true );
				leftBuyGemButton.type = gemPacksAvailableForPurchase[0];
				leftBuyGemButton.SetupButtonState(false);
				leftPackShown = true;
				break;
			}

			//Skip packs that don't cover the missing amount
			if( allGemAmounts[i] < missingMoney ) 
				continue;

			//First package that covers the missing amount
			leftGemGraphics[i].SetActive( true );
			leftBuyGemButton.type = gemPacksAvailableForPurchase[i];
			leftBuyGemButton.SetupButtonState(false);
			leftPackShown = true;
			break;
		}

		//Adapt for the really big pack
		if(!leftPackShown)
		{
			// When no pack covers the shortfall, or the pack list is empty, only the center button
			// is shown.
			centerBuyPackButton.SetupButtonState(false);
			centerBuyPackButton.gameObject.SetActive( true );
			leftBuyGemButton.gameObject.SetActive( false );
			rightBuyGemButton.gameObject.SetActive( false );
		}
		else
		{
			rightBuyGemButton.SetupButtonState(false);
			centerBuyPackButton.gameObject.SetActive(false);
			leftBuyGemButton.gameObject.SetActive(true);
			rightBuyGemButton.gameObject.SetActive(true);
		}
	}

	private void PurchaseDone( bool success, PurchaseType type )
	{
		if( success )
		{
			// Only gemBig counts as the max pack; every other successful type is reported as the
			// first pack.
			if(type == PurchaseType.gemBig)
			{
				SceneSingleton<MonsuAnalytics>.Instance.MaxGemPackPurchaseCompleted();
			}
			else
			{
				SceneSingleton<MonsuAnalytics>.Instance.FirstGemPackPurchaseCompleted();
			}
		}

		// Failed purchases are forwarded too.
		if( DialogFinishedPurchaseListeners != null ) 
		{
			DialogFinishedPurchaseListeners( success , type );
		}
	}
}

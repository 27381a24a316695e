/*
 * Runs shop purchases. DoPurchase raises PurchaseInitiatedListeners, shows the light loading
 * screen and looks up the configured purchase data, then uses the isIap flag to route to server
 * calls chosen by PurchaseType. Non-IAP purchases first check the gem balance against
 * purchaseCost. Each branch either calls PurchaseDone at once or calls it from the callback it
 * gives the server call. PurchaseDone hides the loading screen and raises PurchaseDoneListeners
 * with the result. PurchaseOnSaleGoods enters the IAP routing directly from a type name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.Monsu.Analytics;

public class CurrencyShopLogic : MonoBehaviour {
	
	public delegate void PurchaseHasCompleted(bool success, PurchaseType type);
	public event PurchaseHasCompleted PurchaseDoneListeners;
	
	public delegate void PurchaseInitiated(PurchaseType type);
	public event PurchaseInitiated PurchaseInitiatedListeners;
	
	public delegate void NotEnoughCurrency(PurchaseType type);
	public event NotEnoughCurrency NotEnoughCurrencyListeners;
	
	public void DoPurchase(PurchaseType type) {
		StartCoroutine(Purchase(type));
	}
	
	/// <summary>
	/// Nothing yields before yield break, so the whole purchase is started inside the DoPurchase
	/// call.
	/// </summary>
	protected IEnumerator Purchase(PurchaseType type) {
		
		if(PurchaseInitiatedListeners != null) {
			PurchaseInitiatedListeners(type);
		}
		
		GameController.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);
		
		GameConfigurationData.PurchaseData data = GameState.Instance.ConfigurationData.GetPurchaseDataForType(type);
		
		// The isIap flag picks which concrete data type the as-cast expects.
		if(data.isIap) {
			GameConfigurationData.IapPurchaseData iapData = data as GameConfigurationData.IapPurchaseData;
			DoIapPurchase(type, iapData);
		}
		else {
			GameConfigurationData.NonIapPurchaseData nonIapData = data as GameConfigurationData.NonIapPurchaseData;
			DoNonIapPurchase(type, nonIapData);
		}
		
		yield break;
	}
	
	protected void DoNonIapPurchase(PurchaseType type, GameConfigurationData.NonIapPurchaseData data) {
		// Coin packs, consumable boosts and MonthCard all cost gems. A short balance raises
		// NotEnoughCurrencyListeners and ends the purchase as failed without contacting the
		// server.
		if(type == PurchaseType.coinsSmall || type == PurchaseType.coinsMedium || 
			type == PurchaseType.coinsBig || type == PurchaseType.coinsHuge)
		{
			if(GameState.Instance.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS) < data.purchaseCost) {
				if(NotEnoughCurrencyListeners != null) {
					NotEnoughCurrencyListeners(type);
				}
				PurchaseDone(false, type);
			}
			else {
				GameController.Instance.ServerHandler.BuyCoinsPack(type, (bool success, PurchaseType purchaseType) => {
                    // Analytics are sent before listeners hear the result.
                    SendNonIapAnalytics(success, purchaseType, data);
					PurchaseDone (success, purchaseType);
				});
			}
			
		}
		else if(type == PurchaseType.cardBoostConsumable1 ||
				type == PurchaseType.cardBoostConsumable3 ||
				type == PurchaseType.magnetBoostConsumable1 ||
				type == PurchaseType.magnetBoostConsumable3 ||
				type == PurchaseType.missionBoostConsumable1 ||
				type == PurchaseType.missionBoostConsumable3 ||
				type == PurchaseType.powerupBoostConsumable1 ||
				type == PurchaseType.powerupBoostConsumable3 ||
				type == PurchaseType.dashBoostConsumable1 ||
				type == PurchaseType.dashBoostConsumable3)
		{
			if(GameState.Instance.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS) < data.purchaseCost) {
				if(NotEnoughCurrencyListeners != null) {
					NotEnoughCurrencyListeners(type);
				}
				PurchaseDone(false, type);
			}
			else {
				GameController.Instance.ServerHandler.BuyConsumable(type, (bool success, PurchaseType purchaseType) => {
                    SendNonIapAnalytics(success, purchaseType, data);
					PurchaseDone(success, purchaseType);
				});
				
			}
		}
        else if(type == PurchaseType.MonthCard)
        {
           if(GameState.Instance.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS) < data.purchaseCost) {
				if(NotEnoughCurrencyListeners != null) {
					NotEnoughCurrencyListeners(type);
				}
				PurchaseDone(false, type);
			}
			else {
				// On this non-IAP route, MonthCard is still bought through DoIapGems, but only
				// after the gem check passes.
				GameController.Instance.ServerHandler.DoIapGems(type, (bool success, PurchaseType purchaseType) => {
				     SendNonIapAnalytics(success, purchaseType, data);
					PurchaseDone(success, purchaseType);
				});
			}
        }
		else {
			Logger.Error("tried to to nonIap purchase to non-coinpack or non-consumable", false);
			PurchaseDone(false, type);
		}
		
	}
	
	protected void DoIapPurchase(PurchaseType type, GameConfigurationData.IapPurchaseData data) {	
		
		// On the IAP route, energySmall buys hearts; gem packs, MonthCard and unlockClassicMode
		// buy gems; and the listed goods types buy goods. Any other type fails immediately. No
		// analytics are sent on this path.
		if(type == PurchaseType.energySmall) {
			GameController.Instance.ServerHandler.DoIapHearts(type, PurchaseDone);
		}
		else if(type == PurchaseType.gemSmall || type == PurchaseType.gemMedium || type == PurchaseType.gemBig 
				|| type == PurchaseType.gemHuge || type == PurchaseType.MonthCard || type == PurchaseType.unlockClassicMode) {
			GameController.Instance.ServerHandler.DoIapGems(type, PurchaseDone);
		}
		else if( type == PurchaseType.goods2 || type == PurchaseType.goods3 ||
				 type == PurchaseType.goods4 || type == PurchaseType.goods6 ||
				 type == PurchaseType.goods7 || type == PurchaseType.goods8 ||
				 type == PurchaseType.goods10 || type == PurchaseType.goods11 ||
				 type == PurchaseType.goods12) {
			GameController.Instance.ServerHandler.DoIapGoods(type, PurchaseDone);
		}
		else {
			Logger.Error("tried to do Iap purchase to with non-Iap purchasetype " + type,false);
			PurchaseDone(false, type);
		}
		
	}

	
	protected void PurchaseDone(bool success, PurchaseType type) {
		// The loading screen is hidden first, so listeners run with it already gone.
		GameController.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);
		if(PurchaseDoneListeners != null) {
			PurchaseDoneListeners(success, type);
		}
	}

    private void SendNonIapAnalytics(bool success, PurchaseType purchaseType, GameConfigurationData.NonIapPurchaseData purchaseData)
    {
        if (!success)
            return;
        SceneSingleton<MonsuAnalytics>.Instance.ItemPurchasedWithGems(purchaseType.ToString(), purchaseData.purchaseCost);
    }
	
	public void PurchaseOnSaleGoods(string id) {
		GameController.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen(false);
    	bool validType;
    	// The id must parse to a PurchaseType such as goods3. PurchaseInitiatedListeners is not
    	// raised on this path.
    	PurchaseType itemType = UtilityFunctions.StringToEnum<PurchaseType>(id, out validType, PurchaseType.gemSmall);
    	if(validType) {
    		GameConfigurationData.IapPurchaseData iapData = GameState.Instance.ConfigurationData.GetPurchaseDataForType(itemType) as GameConfigurationData.IapPurchaseData;
			DoIapPurchase(itemType, iapData);
    	}
	}
}

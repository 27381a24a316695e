/*
 * Shows one sale offer and handles its purchase. Setup stores the item, then builds the slot, a
 * hero preview with its customizations, the texts, a currency badge and the buy button state, in
 * that order. GEMS offers go through the main menu's gem buy sequence and then the server's
 * OnSalePurchase. RMBS offers go through CurrencyShopLogic as the IAP type goods plus itemID. A
 * successful buy marks the item bought, disables the button and plays the buy sequence, deferring
 * it to the next OnEnable when the object is inactive.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class onSaleObjectEntry : MonoBehaviour {
	
	private GameConfigurationData.onSaleItem currentData;
	
	public GrayOnDisableButton buyButton;
	
	public GameObject GEMS;
	
	public ScalableText itemName;
	public ScalableText itemDesc;
	public ScalableText cost;
    
    public Transform SlotPosition;
    public Transform IconPosition;
	public Transform SlotDesPosition;
    
	public BuySequence buySequenceManager;
        
    public HeroVisualsHandler heroHandler;
        
	public CurrencyShopLogic shop;
    /// <summary>
    /// Set when a purchase succeeds while this object is inactive; OnEnable plays the sequence and
    /// ShowSequence clears the flag.
    /// </summary>
    private bool needToShowSequence;
	
	void OnEnable()
	{
		if(needToShowSequence)
            ShowSequence();
	}
	
	public void Setup(GameConfigurationData.onSaleItem data)
	{
        currentData = data;
		setItem();
		setText();
		setType();
		setButton();
	}
    
    private void setItem()
    {
        GameObject slot = (GameObject)Instantiate(Resources.Load("OnSale/bottom_suit", typeof(GameObject)));
        slot.transform.position = SlotPosition.position;
        slot.transform.parent = SlotPosition;

        // The preview is a copy of the hero prototype named by the item. heroHandler then drives
        // that copy and applies the item's customizations when there are any.
        GameObject originalIcon = SceneSingleton<MultiHeroHandler>.Instance.GetParticularHeroPrototype(currentData.hero);
        GameObject icon = Instantiate(originalIcon) as GameObject;
        UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(IconPosition, icon.transform);
        icon.transform.position = IconPosition.position;
        if (heroHandler != null)
        {
            heroHandler.mainHero = icon.GetComponent<CharacterUIScript>();
            if (currentData.customizations != null)
                heroHandler.ResetCustomizations(currentData.customizations, false);
            heroHandler.gameObject.SetActive(true);
        }
    }
	
	private void setText()
	{
		itemName.Text = UtilityFunctions.GetLocalizedStringForIdentifier(currentData.itemName);
		itemDesc.Text = UtilityFunctions.GetLocalizedStringForIdentifier(currentData.desId);
		cost.Text = currentData.price.ToString();
	}
	
	private void setType()
	{
		// Runs after setText, so for RMBS the price text written there is replaced by the store
		// price string.
		if(currentData.currency == "RMBS")
		{
			bool validType = false;
			// The IAP type name is goods followed by the itemID, for example goods3; a name that
			// does not parse falls back to gemSmall.
			PurchaseType priceType = UtilityFunctions.StringToEnum<PurchaseType>("goods" + currentData.itemID, out validType, PurchaseType.gemSmall);
        	GameConfigurationData.IapPurchaseData data = GameState.Instance.ConfigurationData.GetPurchaseDataForType(priceType) as GameConfigurationData.IapPurchaseData;
			GEMS.SetActive(false);
			cost.Text = data.priceString;
			GameObject cornerMark = Instantiate(Resources.Load("OnSale/DiscountSlotDes", typeof(GameObject))) as GameObject;
			cornerMark.transform.position = SlotDesPosition.position;
			cornerMark.transform.parent = SlotDesPosition;
		}
		else if(currentData.currency == "GEMS")
		{
			GEMS.SetActive(true);
			GameObject cornerMark = Instantiate(Resources.Load("OnSale/HalfPriceSlotDes", typeof(GameObject))) as GameObject;
			cornerMark.transform.position = SlotDesPosition.position;
			cornerMark.transform.parent = SlotDesPosition;
		}
	}
	
	private void setButton()
	{
		if(buyButton != null) {
            // Removing before adding keeps repeated Setup calls from subscribing the handler
            // twice.
            buyButton.InputReceiverClickedListeners -= BuyButtonClicked;
            buyButton.InputReceiverClickedListeners += BuyButtonClicked;
        }
		
        // An offer without customizations counts as bought when any hero id mapped to this hero's
        // name has a card level above zero.
        if (UtilityFunctions.IsNull(currentData.customizations))
        {
            foreach (KeyValuePair<string, string> i in SceneSingleton<MultiHeroHandler>.Instance.heroIdToNameMap)
            {
                if (i.Value.Equals(currentData.hero))
                {
                    int cardLevel = GameState.Instance.OwnedCards.GetCardLevel(i.Key);
                    if (cardLevel > 0)
                        currentData.hasBought = true;
                }
            }
        }
        
        buyButton.InputEnabled = !currentData.hasBought;
	}

    private void BuyButtonClicked(BasicInputReceiver clickedButton)
    {
    	if(currentData.currency == "GEMS") {
            SceneSingletonRequireExisting<MainMenuController>.Instance.DoNonIapBuySequence(Wallet.Currency.GEMS, currentData.price,
                SendBuyRequest);
    	}
    	else if(currentData.currency == "RMBS") {
    		// The handler is subscribed before the purchase starts so the result reaches
    		// IapPurchaseDone, which unsubscribes on its first call.
    		shop.PurchaseDoneListeners += IapPurchaseDone;
    		shop.PurchaseOnSaleGoods("goods" + currentData.itemID);
    	}
    }

    private void SendBuyRequest(int coins, int gems, int honor)
    {
        GameController.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light)
            .ShowLoadingScreen(false);
        // BuyDone receives the server result and hides the loading screen shown here.
        GameController.Instance.ServerHandler.OnSalePurchase(coins, gems, this.currentData.itemID, this.currentData.hasBought, BuyDone);
    }

    private void BuyDone(bool success)
    {
        // The loading screen is hidden whether or not the purchase succeeded.
        GameController.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light)
            .HideLoadingScreen(false);
        if(success) {
            this.currentData.hasBought = true;
        	this.buyButton.InputEnabled = false;
            if (this.gameObject.active)
                ShowSequence();
            else
                needToShowSequence = true;
        }
    }
    
    private void IapPurchaseDone(bool success, PurchaseType type) {
    	shop.PurchaseDoneListeners -= IapPurchaseDone;
    	// On failure the shop has already hidden the loading screen. The error dialog appears only
    	// for IAP purchase data, and BuyDone is skipped.
    	if(!success) {
    		GameConfigurationData.PurchaseData data = GameState.Instance.ConfigurationData.GetPurchaseDataForType(type);
    		if(data.isIap) {
    			SceneSingletonRequireExisting<MainMenuController>.Instance.ShowErrorDialog(UtilityFunctions.GetLocalizedStringForIdentifier("PurchaseFailedDescription"), null, true);
    		}
    		return;
    	}
    	BuyDone(success);
    }

    private void ShowSequence()
    {
        this.buySequenceManager.StartBuySequence();
        needToShowSequence = false;
    }
	
}

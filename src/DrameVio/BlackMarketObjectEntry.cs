/*
 * One row of the black market. Setup stores the item, builds a hero or standard slot prefab under
 * the row, loads the item icon and currency icon from Resources by name, fills the texts and sets
 * the button. Clicking the button runs the main menu's non-IAP buy sequence and then the server
 * purchase. BuyDone then marks the item bought and shows cards, particles or the buy animation. A
 * HasBought value of −1 keeps the button enabled. A value of 0 makes the next enable play the buy
 * animation and set it to 1.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

public class BlackMarketObjectEntry : MonoBehaviour
{
    public GrayOnDisableButton buyButton;
    public ScalableText itemName;
    public ScalableText itemDesc;
    public ScalableText cost;
    public Transform SlotPosition;
    public Transform IconPosition;
    public Transform TypePosition;
    public BuySequence buySequenceManager;
    public PurchaseParticleLogic particleLogic;
    public NewCardsSequence newCardsSequence;

    private GameConfigurationData.BlackMarketItem currentData;

    void OnEnable()
    {
        // An item left at 0 by BuyDone gets its animation here when the row is shown again.
        showSequence(currentData.HasBought);
        
    }

    void BuyButtonClicked(BasicInputReceiver buttonClicked)
    {
        SceneSingletonRequireExisting<MainMenuController>.Instance.DoNonIapBuySequence(currentData.CurrencyType,
            currentData.Price, SendBuyRequest);
    }

    void SendBuyRequest(int coins, int gems, int honor)
    {
        Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen();
        // The honor amount from the buy sequence is not sent.
        Singleton<GameController>.Instance.ServerHandler.BlackMarketPurchase(coins, gems, currentData.Id, currentData.Type, currentData.Amount, currentData.HasBought, BuyDone);
    }

    void BuyDone(bool success, List<string> cardIds)
    {
        Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(
            LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen();

        if (success)
        {
            currentData.HasBought = 1;
            if (cardIds!=null)
            {
                // A non-null but empty list shows nothing, though the button is still disabled
                // below.
                if (cardIds.Count > 0)
                {
                    var defs = new List<CardDefinition>();
                    GetRewardCards(cardIds, defs);
                    newCardsSequence.ShowCardOpenSequence(defs);
                    // Flags the card view to be rebuilt with the new cards.
                    Singleton<GameState>.Instance.needReinitializeCardView = true;
                }
            }
            else
            {
                switch (currentData.Type)
                {
                    case "coin":
                        particleLogic.PlayParticlesForType(PurchaseType.coinsBig);
                        break;
                    case "heart":
                        particleLogic.PlayParticlesForType(PurchaseType.energySmall);
                        break;
                    default:
                        if (gameObject.active)
                        {
                            buySequenceManager.StartBuySequence();
                        }
                        else
                        {
                            // The row is inactive, so the animation is deferred: setting 0 makes
                            // showSequence play it on the next OnEnable.
                            currentData.HasBought = 0;
                        }
                        break;
                } 
            }
            buyButton.InputEnabled = false;
        }
    }


    public void Setup(GameConfigurationData.BlackMarketItem Data)
    {
        currentData = Data;
        SetItem();
        if (buyButton != null)
        {
            // Removing the handler first keeps a single handler when Setup runs again for the same
            // row.
            buyButton.InputReceiverClickedListeners -= BuyButtonClicked;
            buyButton.InputReceiverClickedListeners += BuyButtonClicked;
        }
    }

    void showSequence(int p)
    {
        if (p == 0)
        {
            buySequenceManager.StartBuySequence();
            currentData.HasBought = 1;
        }
    }


    private void SetItem()
    {
        
        if (currentData.Type == "hero")
        {
            // Hero items get their own slot prefab, and both kinds are placed at this row's
            // position and parented to it.
            var slot = UnityEngine.Object.Instantiate(Resources.Load("BlackMarket/BlackMarketHeroSlot", typeof(GameObject)));
            var slotobj = (GameObject)(object)slot;
            slotobj.transform.position = transform.position;
            slotobj.transform.parent = transform;
        }
        else
        {
            var slot = UnityEngine.Object.Instantiate(Resources.Load("BlackMarket/BlackMarketSlot", typeof(GameObject)));
            var slotobj = (GameObject)(object)slot;
            slotobj.transform.position = transform.position;
            slotobj.transform.parent = transform;
        }

        SetIcon();
        SetType();
        SetText();
        SetButton(currentData.HasBought);
    }


    void SetButton(int p)
    {
        // Any value other than −1 disables buying.
        if (p != -1)
        {
             buyButton.InputEnabled = false;
        }
    }

    private void SetIcon()
    {
        // The prefab is loaded from "BlackMarket/" plus the exact item name.
        var icon = UnityEngine.Object.Instantiate(Resources.Load("BlackMarket/" + currentData.ItemName, typeof(GameObject))) as GameObject;
        icon.transform.position = IconPosition.position;
        icon.transform.parent = IconPosition;
    }


    void SetType()
    {
        // Uses the currency enum's name; for example, COINS loads "BlackMarket/COINS".
        var type = UnityEngine.Object.Instantiate(Resources.Load("BlackMarket/" + currentData.CurrencyType.ToString(), typeof(GameObject))) as GameObject;
        type.transform.position = TypePosition.position;
        type.transform.parent = TypePosition;
    }

    void SetText()
    {
        // Joins the name and amount with a multiplication sign; for example, the name "Gold" with
        // amount 500 reads "Gold×500".
        itemName.Text = UtilityFunctions.GetLocalizedStringForIdentifier(currentData.NameId) + "×" +
                        currentData.Amount;
        itemDesc.Text = UtilityFunctions.GetLocalizedStringForIdentifier(currentData.DescId);
        cost.Text = currentData.Price.ToString();
    }
    
    void GetRewardCards(List<string> cardIds, List<CardDefinition> cards)
    {
        foreach (var cardId in cardIds)
        {
            // Ids are looked up in order, so the cards list matches cardIds one to one.
            var card = CardDefinitions.GetDefinitionForCardId(cardId);
            cards.Add(card);
        }
    }
}

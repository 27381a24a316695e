/*
 * Runs the card pack shop dialog. Show marks the shop as sold out when every card is upgraded and
 * reports that the shop was entered. BuyCardPack blocks input, remembers the chosen pack and asks
 * CardBuyLogic to buy it. The callback BuyCardsDone re-enables input and hides the light loading
 * screen. It then starts the pack-opening sequence with the received cards, or shows a localized
 * purchase error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JetBrains.Annotations;
using Boomlagoon.Monsu.Analytics;

public class CardShop : BasicDialog
{
    public GameObject[] elementsToHideOnSoldOut;
    public GameObject soldOutText;

    #region Serialized Fields

    [UsedImplicitly, SerializeField]
    private AudioClip cardPackBoughtAudio;

    [SerializeField, UsedImplicitly]
    private CardPackBoughtSequence cardsSequence;
    #endregion
    #region nested types

    /// <summary>
    /// The values 0 to 2 are explicit. CardPackBoughtSequence picks one banner text for each of
    /// them.
    /// </summary>
    public enum CardPackType
    {
        Common = 0,
        Rare = 1,
        Epic = 2,
    }
   
    #endregion

    /// <summary>
    /// Passes the handler on to the purchase sequence. DialogRemovedFromStack clears it when the
    /// dialog leaves the stack.
    /// </summary>
    public void SetCustomCardsBoughtHandler(Action<List<string>> handler)
    {
        cardsSequence.CustomCardsBoughtHandler = handler;
    }

   
    /// <summary>
    /// Set in BuyCardPack and read in BuyCardsDone, linking the purchase result to the pack the
    /// player chose.
    /// </summary>
    protected CardPackType selectedCardPack;
    private readonly CardBuyLogic cardBuyLogic = new CardBuyLogic();

    public override IEnumerator Show()
    {
        yield return StartCoroutine(base.Show());

        if (Singleton<GameController>.Instance.AreAllCardsUpgraded())
        {
            foreach (GameObject element in elementsToHideOnSoldOut)
                element.SetActive(false);
            soldOutText.SetActive(true);
        }

        Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_EnteredCardShop");
    }

    public void BuyCardPack(CardPackType pack)
    {
        selectedCardPack = pack;
        // Input stays off until BuyCardsDone runs, so no second purchase can start while one is
        // pending.
        InputEnabled = false;
        cardBuyLogic.BuyCardPack(pack, BuyCardsDone);
    }

    public override void DialogRemovedFromStack()
    {
        base.DialogRemovedFromStack();

        cardsSequence.CustomCardsBoughtHandler = null;
    }
    
    protected void BuyCardsDone(bool success, PurchaseType type, List<string> cards)
    {
        InputEnabled = true;
        Singleton<GameController>.Instance.LoadingScreen.
            GetLoadingScreen(LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen(false);

        if (success)
        {
            // The analytics label is this object's name, not the pack type.
            string analyticLabel = name;
            SceneSingleton<MonsuAnalytics>.Instance.CardPackPurchased(analyticLabel);

            UtilityFunctions.OptionalPlayAudio(cardPackBoughtAudio, false, 1f);
            List<CardDefinition> cardsList = new List<CardDefinition>();
            foreach (string id in cards)
            {
                // Each returned ID is read through the dictionary indexer, so an ID missing from
                // CardDefinitionsDict throws KeyNotFoundException.
                cardsList.Add(CardDefinitions.CardDefinitionsDict[id]);
            }
            cardsSequence.StartCardSequence(selectedCardPack, cardsList);

            Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_CardPackBought");

        }
        else
        {
            SceneSingletonRequireExisting<MainMenuController>.Instance.ShowErrorDialog(UtilityFunctions.GetLocalizedStringForIdentifier("PurchaseFailedDescription"));
        }
    }
}

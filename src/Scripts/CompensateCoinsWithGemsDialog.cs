/*
 * Offers to cover missing coins by spending gems. Setup stores the accept and decline callbacks
 * and shows the gem cost and a localized missing-coins message. Accepting closes the dialog and
 * runs the accept callback only when the wallet can afford the gems; otherwise the not-enough-gems
 * prompt is shown. Closing by the overridden Close runs the decline callback.
 */
using System;
using UnityEngine;

public class CompensateCoinsWithGemsDialog : BasicDialog
{
    public BasicUIButton acceptButton;
    public ScalableText gemCountText;
    public ScalableText missingCoins;
    public String coinsMissingId = "CurrencyShopCoins";

    protected Action onAccept;
    protected Action onDecline;
    protected int amountNeeded;


    protected override void Start()
    {
        base.Start();

        // Removing the handler before adding it leaves exactly one registration.
        acceptButton.InputReceiverClickedListeners -= Accepted;
        acceptButton.InputReceiverClickedListeners += Accepted;
    }

    public void Setup(int coinsMissing, int gemCost, Action accept, Action decline)
    {
        onAccept = accept;
        onDecline = decline;
        amountNeeded = gemCost;
        gemCountText.Text = amountNeeded.ToString();
        missingCoins.Text = UtilityFunctions.GetLocalizationFunctionForIdentifier(coinsMissingId)(coinsMissing);
    }

    protected override void Close(BasicInputReceiver cb)
    {
        base.Close(cb);

        onDecline();
    }


    protected void Accepted(BasicInputReceiver ir)
    {
        if (Singleton<GameState>.Instance.Wallet.CanAfford(Wallet.Currency.GEMS, amountNeeded))
        {
            // Calls the base Close directly so that the overridden Close, which runs onDecline, is
            // skipped on accept.
            base.Close(null);
            onAccept();
        }
        else
        {
            SceneSingletonRequireExisting<MainMenuController>.Instance.NotEnoughGems(amountNeeded);
        }
    }
}

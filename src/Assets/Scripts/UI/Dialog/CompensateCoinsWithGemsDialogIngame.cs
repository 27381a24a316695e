/*
 * Paused dialog offering to cover a coin shortfall with gems. Setup stores the accept and decline
 * actions and the gem cost, and fills both texts. Start hooks the accept button, and closing the
 * dialog through Close runs the decline action.
 */
using UnityEngine;

public class CompensateCoinsWithGemsDialogIngame : BasicPausedDialog {
	public BasicUIButton acceptButton;

	public ScalableText gemCountText;
	public ScalableText missingCoins;

	protected System.Action onAccept;
	protected System.Action onDecline;
	protected int amountNeeded;
	public string coinsMissingId = "CurrencyShopCoins";

	protected override void Start() {
		base.Start();
		// Removing before adding keeps Accepted registered only once on the button.
		acceptButton.InputReceiverClickedListeners -= Accepted;
		acceptButton.InputReceiverClickedListeners += Accepted;
	}

	public void Setup(int coinsMissing, int gemCost, System.Action accept, System.Action decline) {
		onAccept = accept;
		onDecline = decline;
		amountNeeded = gemCost;

		gemCountText.Text = amountNeeded.ToString();
		missingCoins.Text = UtilityFunctions.GetLocalizationFunctionForIdentifier(coinsMissingId).Invoke(new object[]{coinsMissing});
	}

	protected override void Close(BasicInputReceiver cb) {
		base.Close(cb);
		onDecline();
	}

	protected void Accepted(BasicInputReceiver ir) {
		if (Singleton<GameState>.Instance.Wallet.CanAfford(Wallet.Currency.GEMS, amountNeeded)) {
			// Closes through the base class, so this class's Close override and its decline action
			// are skipped. Without enough gems, the not-enough-gems dialog opens and this one
			// stays open.
			base.Close(null);
			onAccept();
		} else {
			SceneSingletonRequireExisting<IngameController>.Instance.dialogManager.ShowNotEnoughGems(amountNeeded);
		}
	}
}

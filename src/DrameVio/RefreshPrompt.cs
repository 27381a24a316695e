/*
 * Lets the player refresh the black market either by paying gems or by watching an ad. Each time
 * the dialog is enabled it reloads the remaining refresh count and the cost from configuration,
 * fills in the texts and hooks up both buttons. The paid path runs Accepted, then refresh, then
 * Refresh. The ad path runs PlayAdButtonClicked, then PlayAdCallback, then AfterRefresh. Both
 * paths show the light loading screen first and hide it when the flow ends.
 */
using JetBrains.Annotations;
using UnityEngine;

public class RefreshPrompt : BasicDialog
{
    public GrayOnDisableButton acceptButton;
    public ScalableText CostText;
    public ScalableText Tip;
    public int TimesNum;
    public int cost;

    public GrayOnDisableButton playAdButton;

    protected override void OnEnable()
    {
        base.OnEnable();
        TimesNum = Singleton<GameState>.Instance.ConfigurationData.RefreshTimes;
        cost = Singleton<GameState>.Instance.ConfigurationData.RefreshCost;
        // Removing the handler before adding it keeps exactly one subscription, even though
        // OnEnable runs every time the dialog reopens.
        acceptButton.InputReceiverClickedListeners -= Accepted;
        acceptButton.InputReceiverClickedListeners += Accepted;

        settext();
        playAdButton.InputReceiverClickedListeners -= PlayAdButtonClicked;
        playAdButton.InputReceiverClickedListeners += PlayAdButtonClicked;
    }

    void settext()
    {
        Tip.Text = UtilityFunctions.GetLocalizationFunctionForIdentifier("BlackMarketRefreshTip")(new object[] { cost });
        CostText.Text = cost.ToString();
        // With no refreshes left only the paid button is disabled, and nothing here re-enables it.
        // The ad button stays usable.
        if (TimesNum == 0)
        {
            acceptButton.InputEnabled = false;
        }
    }

    void Accepted(BasicInputReceiver clickedButton)
    {
        Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(
            LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen();
        SceneSingletonRequireExisting<MainMenuController>.Instance.DoNonIapBuySequence(
            Wallet.Currency.GEMS, cost, refresh);
    }

    /// <summary>
    /// Called by the buy sequence with the amounts to spend; the third value is ignored.
    /// </summary>
    void refresh(int coins, int gems, int unused)
    {
        Singleton<GameController>.Instance.ServerHandler.RefreshBlackMarket(coins, gems, Refresh);
    }

    void Refresh(bool flag)
    {
        Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(
            LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen();
        // On failure the dialog stays open, but the loader is still hidden.
        if (flag)
        {
            Close();
        }
    }

    private void PlayAdButtonClicked(BasicInputReceiver clickedButton)
    {
        Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(
            LoadingScreenHandler.LoadingScreenType.Light).ShowLoadingScreen();
        VkSdk.Instance.PlayAd(PlayAdCallback);
    }

    void PlayAdCallback(bool flag)
    {
        if (flag)
        {
            Singleton<GameController>.Instance.ServerHandler.RefreshBlackMarketForFree(AfterRefresh);
        }
        else
        {
            // A failed or skipped ad only hides the loader and leaves the dialog open.
            Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(
                LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen();
        }
    }


    void AfterRefresh()
    {
        Close();
        Singleton<GameController>.Instance.LoadingScreen.GetLoadingScreen(
            LoadingScreenHandler.LoadingScreenType.Light).HideLoadingScreen();
    }
}

/*
 * Drives a shop purchase button for one PurchaseType. SetupButtonState chooses between disabled,
 * waiting-for-prices and available, based on the network state, the configured purchase data and
 * whether in-app purchases are initialized. SetAvailable fills the amount and price texts and, for
 * currency purchases, an icon. A click forwards the type to the shop.
 */
using UnityEngine;

public class ShopBuyButton : GrayOnDisableButton
{
    public CurrencyShopLogic shop;
    public PurchaseType type;

    public LocalizedText amountText;
    public LocalizedText priceText;
    public Transform iconPos;

    protected Icon icon;

    /// <summary>
    /// Checks run in order: offline or no purchase data disables the button; a currency purchase is
    /// available; an in-app purchase is available only once IAPs are initialized, otherwise it
    /// waits for prices, or is disabled when dontWaitForIaps is set.
    /// </summary>
    public void SetupButtonState(bool dontWaitForIaps = false)
    {
        GameConfigurationData.PurchaseData purchase = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type);
        bool netAvailable = Singleton<GameController>.Instance.GameStateRequestHandler.IsOnline;

        if(!netAvailable)
        {
            SetDisabled();
            return;
        }

        if(purchase == null)
        {
            SetDisabled();
            return;
        }

        if(!purchase.isIap)
        {
            //not an iap, server always allows to spend currency
            SetAvailable();
            return;
        }

        if(Singleton<GameController>.Instance.ServerHandler.IsIapInitialized)
        {
            //is an iap, only allow purchases if iaps are initialized
            //(server needs to be online for iaps to properly initialize
            SetAvailable();
        }
        else
        {
            if(dontWaitForIaps)
            {
                SetDisabled();
            }
            else
            {
                SetWaitingForPrices();
            }
        }
    }

    public void SetDisabled()
    {
        InputEnabled = false;
    }

    /// <summary>
    /// Input stays off, the amount shows a dash, and any icon already shown is destroyed until
    /// prices arrive.
    /// </summary>
    public void SetWaitingForPrices()
    {
        InputEnabled = false;
        if(amountText != null)
        {
            amountText.Text = "-";
        }

        if(icon != null)
        {
            Destroy(icon.gameObject);
        }
    }

    /// <summary>
    /// Input is enabled before the purchase lookup, so the button stays clickable even when no data
    /// is found and the texts keep their old values.
    /// </summary>
    public void SetAvailable()
    {
        InputEnabled = true;
        GameConfigurationData.PurchaseData purchase = Singleton<GameState>.Instance.ConfigurationData.GetPurchaseDataForType(type);
        if(purchase == null)
        {
            return;
        }

        if(!purchase.isIap)
        {
            GameConfigurationData.NonIapPurchaseData player = purchase as GameConfigurationData.NonIapPurchaseData;
            if(amountText != null)
            {
                // N0 formats with group separators and no decimals, e.g. 12500 becomes "12,500" in
                // an English culture.
                amountText.Text = player.amount.ToString("N0");
            }
            if(priceText != null)
            {
                priceText.Text = (player.purchaseCost).ToString("N0");
            }

            string iconName = Singleton<GameState>.Instance.ConfigurationData.GetIconNameForWalletCurrency(player.currencyName);
            // The old icon is destroyed before the IconsList check, so when no IconsList exists in
            // the scene the button is left with no icon.
            if(icon != null)
            {
                Destroy(icon.gameObject);
            }

            if(!SceneSingletonRequireExisting<IconsList>.DoesInstanceExist)
            {
                return;
            }

            icon = SceneSingletonRequireExisting<IconsList>.Instance.InstantiateIcon(iconName);
            icon.transform.parent = iconPos;
            UtilityFunctions.MakeTransformIdentity(icon.transform);
        }
        else
        {
            GameConfigurationData.IapPurchaseData player = purchase as GameConfigurationData.IapPurchaseData;
            if(priceText != null)
            {
                priceText.Text = player.priceString;
            }
            if(amountText != null)
            {
                // In-app amounts use plain ToString, without the group separators used for
                // currency purchases.
                amountText.Text = player.amount.ToString();
            }
        }
    }

    public override void ClickButton (bool notifyListeners)
    {
        // Base click handling runs first, then the purchase is requested from the shop.
        base.ClickButton(notifyListeners);

        DoPurchase();
    }

    public virtual void DoPurchase()
    {
        shop.DoPurchase(type);
    }
}

/// <summary>
/// A button that, after base click handling, asks the shop to purchase its configured PurchaseType.
/// </summary>
public class UnlockClassicModeButton : GrayOnDisableButton
{
    public CurrencyShopLogic shop;
    public PurchaseType type;

    public override void ClickButton (bool notifyListeners)
    {
        base.ClickButton(notifyListeners);

        DoPurchase();
    }

    public virtual void DoPurchase()
    {
        shop.DoPurchase(type);
    }
}

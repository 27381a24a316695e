/*
 * Sets up one coin shop tile. The purchase type goes to the buy button, the matching coin icon is
 * placed under IconPos, and the recommended label is shown only for the coinsBig tier.
 */
using UnityEngine;

public class CoinShopObjectEntry : MonoBehaviour
{
    public ShopBuyButton buyButton;
    public Transform IconPos;
    public GameObject bestValue;
    public GameObject doublePurchaseIcon;
    public ScalableText bestValueText;

    public void Setup(PurchaseType data)
    {
        buyButton.type = data;
        buyButton.SetupButtonState(false);
        SetUpIcon(data);
        SetText(data);
    }

    private void SetUpIcon(PurchaseType type)
    {
        // The icon name is built from the PurchaseType value minus 9.
        int iconIndex = (int)type - 9;
        Icon icon = SceneSingletonRequireExisting<IconsList>.Instance.InstantiateIcon("coins_item_" + iconIndex.ToString());
        icon.transform.localPosition = Vector3.zero;
        UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(IconPos, icon.transform);
    }

    private void SetText(PurchaseType type)
    {
        // Only coinsBig switches the label on. Other tiers leave bestValue as the prefab set it.
        if (type == PurchaseType.coinsBig)
        {
            bestValue.SetActive(true);
            bestValueText.Text = UtilityFunctions.GetLocalizedStringForIdentifier("CurrencyShopValueLabelRecommend");
        }
    }
}

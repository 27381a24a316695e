using UnityEngine;

/// <summary>
/// Price shown on a card pack button, in the currency this object stands for.
/// </summary>
public class CardShopPrice : MonoBehaviour
{
    public ScalableText priceText;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void SetText(int price)
    {
        SetText(price.ToString("N0"));
    }

    public void SetText(string price)
    {
        priceText.Text = price;
    }
}

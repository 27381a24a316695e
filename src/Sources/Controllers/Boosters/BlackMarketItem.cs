/*
 * Holds plain data for purchasable items: display ids, amount, price and currency type. A set
 * groups items of one type in a dictionary keyed by each pair's first value.
 */
using System.Collections.Generic;

public class BlackMarketItem 
{
    public string Id;
    public BlackMarketItemType Type;
    public string ItemName;
    public string NameId;
    public string DescId;
    public int Amount;
    public bool HasBought;
    public int Price = 1000;
    public Wallet.Currency CurrencyType;

    public BlackMarketItem(string itemName, string nameId, string descId, BlackMarketItemType type, int Num, int price, Wallet.Currency CT)
    {
        ItemName = itemName;
        DescId = descId;
        CurrencyType = CT;
        Type = type;
        Price = price;
        Amount = Num;
        NameId = nameId;
    }
}

public class BlackMarketItemSet
{
    private BlackMarketItemType SetType;

    public Dictionary<string, BlackMarketItem> ItemsInType;

    public BlackMarketItemSet(BlackMarketItemType type, IEnumerable<Pair<string, BlackMarketItem>> items)
    {
        SetType = type;
        ItemsInType = new Dictionary<string, BlackMarketItem>();
        foreach (Pair<string, BlackMarketItem> pair in items)
        {
            // Dictionary.Add throws on a repeated key, so the pairs passed in must have distinct
            // first values.
            ItemsInType.Add(pair.First, pair.Second);
        }
    }
}

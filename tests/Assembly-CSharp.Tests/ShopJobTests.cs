/*
 * Runs the shop flows end to end: currency packs bought through a real CurrencyShopLogic
 * component, customizations, black-market goods and refreshes, and sell-market sets. ShopPurchase
 * and Answer both turn a callback into a bool by pumping GameFixture.RunUntil until the answer
 * arrives, and fail the test if none comes. Each test sets balances with JobSteps.SetBalance and
 * reads any list it needs (black-market items, on-sale items) from the server first. It then
 * checks the client wallet, JobSteps.Coins and Gems, the owned items, and where relevant the
 * server's GameStateProvider balances.
 */
using System.Collections.Generic;
using System.Linq;
using Server.Functions;
using UnityEngine;
using Xunit;

// Shop jobs: the currency shop, customizations, the black market and the sell market.
[Collection("Game")]
public class ShopJobTests
{
    /// <summary>
    /// Client here is the GameState from JobSteps.State, while JobSteps.Client is the object the
    /// tests send requests through.
    /// </summary>
    private static GameState Client { get { return JobSteps.State; } }

    // Buys in the currency shop as its buttons do; answers whether the purchase went through and whether the shop said "not enough".
    private static bool ShopPurchase(PurchaseType type, out bool notEnough)
    {
        // A fresh shop component is made per purchase and destroyed after the answer, so listeners
        // from one purchase never fire for the next.
        CurrencyShopLogic shop = new GameObject("CurrencyShop").AddComponent<CurrencyShopLogic>();
        bool? success = null;
        bool short_ = false;
        shop.PurchaseDoneListeners += (ok, t) => success = ok;
        shop.NotEnoughCurrencyListeners += t => short_ = true;
        shop.DoPurchase(type);
        // Waits for PurchaseDoneListeners; notEnough is read only afterwards, so a not-enough
        // notice raised before the done answer is still reported.
        Assert.True(GameFixture.RunUntil(() => success.HasValue), "no answer");
        Object.Destroy(shop.gameObject);
        notEnough = short_;
        return success.Value;
    }

    private static bool Answer(System.Action<System.Action<bool>> call)
    {
        bool? success = null;
        call(ok => success = ok);
        Assert.True(GameFixture.RunUntil(() => success.HasValue), "no answer");
        return success.Value;
    }

    [Fact]
    public void CoinPacksTurnGemsIntoCoinsAndNeedEnoughGems()
    {
        // Starts at 0 coins and 40 gems. The small pack takes 40 to 30 gems for 2000 coins, and
        // the medium pack takes 30 to 5 gems for 5500 more, 7500 in all. A third small pack needs
        // 10 gems with only 5 left, so it is refused with the not-enough notice, and the
        // server-side balances stay at 7500 and 5.
        JobSteps.SetBalance(0, 40);
        bool notEnough;

        Assert.True(ShopPurchase(PurchaseType.coinsSmall, out notEnough));
        Assert.Equal(2000, JobSteps.Coins);
        Assert.Equal(30, JobSteps.Gems);
        Assert.True(ShopPurchase(PurchaseType.coinsMedium, out notEnough));
        Assert.Equal(7500, JobSteps.Coins);
        Assert.Equal(5, JobSteps.Gems);

        Assert.False(ShopPurchase(PurchaseType.coinsSmall, out notEnough));
        Assert.True(notEnough);
        Assert.Equal(7500, (int)GameStateProvider.Instance.COINS);
        Assert.Equal(5, (int)GameStateProvider.Instance.GEMS);
    }

    [Fact]
    public void ConsumableBoughtWithGemsIsAdded()
    {
        JobSteps.SetBalance(0, 20);
        int owned = Client.Consumables.GetConsumableCount(ConsumablesStorage.ConsumableType.MagnetBoost);
        bool notEnough;

        // A three-magnet pack costs 12 gems here: 20 becomes 8, and the magnet count rises by 3.
        Assert.True(ShopPurchase(PurchaseType.magnetBoostConsumable3, out notEnough));

        Assert.Equal(8, JobSteps.Gems);
        Assert.Equal(owned + 3, Client.Consumables.GetConsumableCount(ConsumablesStorage.ConsumableType.MagnetBoost));
    }

    [Fact]
    public void CustomizationPurchasedIsOwnedAndWornAndSetIsKeptAcrossASession()
    {
        JobSteps.SetBalance(3500, 0);
        GameController game = Singleton<GameController>.Instance;

        GameConfigurationData.CustomizationItemDefinition item = Client.ConfigurationData.GetCustomizationItemDefinition("HandKnight");

        // DoNonIapBuySequence charges the item's currency and price and then calls the unlock with
        // the current SelectedCustomizations. The bought piece is then owned and worn in the
        // "arms" slot.
        Assert.True(Answer(cb => MainMenuController.Instance.DoNonIapBuySequence(item.currency, item.price, (c, g, h) =>
            JobSteps.Client.UnlockCustomizationItem(c, g, "HandKnight", game.SelectedCustomizations, cb))));
        Assert.Equal(3500 - item.price, JobSteps.Coins);
        Assert.Contains("HandKnight", Client.OwnedCustomizationItems);
        Assert.Equal("HandKnight", game.SelectedCustomizations["arms"]);

        game.SelectedCustomizations["head"] = "HatTeddy";
        // After the head change is saved, Resync reloads the player, and both the new head and the
        // earlier arms must survive the reload.
        Assert.True(Answer(cb => JobSteps.Client.SetActiveCustomizationItems(game.SelectedCustomizations, cb)));
        JobSteps.Resync();
        Assert.Equal("HatTeddy", game.SelectedCustomizations["head"]);
        Assert.Equal("HandKnight", game.SelectedCustomizations["arms"]);
    }

    [Fact]
    public void BlackMarketGoodBoughtIsPaidDeliveredAndMarkedBought()
    {
        JobSteps.SetBalance(5000, 100);
        Assert.True(Answer(cb => JobSteps.Client.UpdateBlackMarketItem(Singleton<GameController>.Instance.UserID, cb)));
        // Picks the first unbought good of a type whose effect can be checked. The expected
        // balances add the amount for a coin good, subtract the price in whichever currency it
        // costs and add the amount for a heart good.
        GameConfigurationData.BlackMarketItem good = Client.ConfigurationData.GetBlackMarketItems().First(i => i.HasBought != 1 && new[] { "coin", "heart", "rareCard", "epicCard" }.Contains(i.Type));
        int coins = JobSteps.Coins + (good.Type == "coin" ? good.Amount : 0) - (good.CurrencyType == Wallet.Currency.COINS ? good.Price : 0);
        int gems = JobSteps.Gems - (good.CurrencyType == Wallet.Currency.GEMS ? good.Price : 0);
        int hearts = Client.GameTickets.CurrentAmountInStorage + (good.Type == "heart" ? good.Amount : 0);
        bool? success = null;
        List<string> cards = null;

        MainMenuController.Instance.DoNonIapBuySequence(good.CurrencyType, good.Price, (c, g, h) =>
            JobSteps.Client.BlackMarketPurchase(c, g, good.Id, good.Type, good.Amount, good.HasBought, (ok, received) => { success = ok; cards = received; }));

        Assert.True(GameFixture.RunUntil(() => success.HasValue) && success.Value);
        Assert.Equal(coins, JobSteps.Coins);
        Assert.Equal(gems, JobSteps.Gems);
        Assert.Equal(hearts, Client.GameTickets.CurrentAmountInStorage);
        // Card goods must hand back exactly one card id, and other goods none.
        Assert.Equal(good.Type.EndsWith("Card") ? 1 : 0, cards == null ? 0 : cards.Count);
        Assert.True(Answer(cb => JobSteps.Client.UpdateBlackMarketItem(Singleton<GameController>.Instance.UserID, cb)));
        // After a reload, the good found by both Id and Amount must be marked bought, 1.
        Assert.Equal(1, Client.ConfigurationData.GetBlackMarketItems().First(i => i.Id == good.Id && i.Amount == good.Amount).HasBought);
    }

    [Fact]
    public void BlackMarketRefreshesCostGemsUntilNoneAreLeft()
    {
        JobSteps.SetBalance(0, 100);
        Assert.True(Answer(cb => JobSteps.Client.UpdateBlackMarketItem(Singleton<GameController>.Instance.UserID, cb)));
        GameConfigurationData data = Client.ConfigurationData;
        // A paid refresh is tried only while refreshes remain; it must lower RefreshTimes by one
        // and take its cost from the 100 gems.
        if (data.RefreshTimes > 0)
        {
            int times = data.RefreshTimes;
            int cost = data.RefreshCost;
            MainMenuController.Instance.DoNonIapBuySequence(Wallet.Currency.GEMS, cost, (c, g, h) => JobSteps.Client.RefreshBlackMarket(c, g, ok => { }));
            Assert.True(GameFixture.RunUntil(() => data.RefreshTimes == times - 1));
            Assert.Equal(100 - cost, JobSteps.Gems);
        }
        // Free refreshes then use up the rest one at a time, each waiting for the count to drop
        // before the next.
        while (data.RefreshTimes > 0)
        {
            int times = data.RefreshTimes;
            JobSteps.Client.RefreshBlackMarketForFree(null);
            Assert.True(GameFixture.RunUntil(() => data.RefreshTimes == times - 1));
        }
        string[] goods = data.GetBlackMarketItems().Select(i => i.Id + i.Amount).ToArray();
        bool refreshed = false;

        // With no refreshes left, a free refresh still calls back but keeps the same goods,
        // compared as Id and Amount joined together.
        JobSteps.Client.RefreshBlackMarketForFree(() => refreshed = true);

        Assert.True(GameFixture.RunUntil(() => refreshed));
        Assert.Equal(0, data.RefreshTimes);
        Assert.Equal(goods, data.GetBlackMarketItems().Select(i => i.Id + i.Amount).ToArray());
    }

    [Fact]
    public void SellMarketGoodBoughtWithGemsGivesTheSetAndAGoodNotOnSaleIsRefused()
    {
        JobSteps.SetBalance(0, 50);
        Assert.True(Answer(cb => JobSteps.Client.UpdateOnSale(Singleton<GameController>.Instance.UserID, cb)));
        // Takes the first unbought good priced in gems; buying it must take its price and add each
        // customization of its set to the owned items.
        GameConfigurationData.onSaleItem good = Client.ConfigurationData.GetOnSaleItems().First(i => i.currency == "GEMS" && !i.hasBought);

        Assert.True(Answer(cb => JobSteps.Client.OnSalePurchase(0, good.price, good.itemID, good.hasBought, cb)));
        Assert.Equal(50 - good.price, JobSteps.Gems);
        foreach (string part in good.customizations.Values)
        {
            Assert.Contains(part, Client.OwnedCustomizationItems);
        }
        Assert.True(Answer(cb => JobSteps.Client.UpdateOnSale(Singleton<GameController>.Instance.UserID, cb)));
        Assert.True(Client.ConfigurationData.GetOnSaleItems().First(i => i.itemID == good.itemID).hasBought);

        // An unknown item id is refused, and both the client wallet and the server's GEMS stay
        // where the real purchase left them.
        Assert.False(Answer(cb => JobSteps.Client.OnSalePurchase(0, 10, "no-such-good", false, cb)));
        Assert.Equal(50 - good.price, JobSteps.Gems);
        Assert.Equal(50 - good.price, (int)GameStateProvider.Instance.GEMS);
    }
}

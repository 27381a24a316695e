/*
 * Buys through the client's in-app purchase path and checks the result both in the client's
 * GameState and in the server's GameStateProvider. ShopPurchase creates a CurrencyShopLogic
 * component, hooks its PurchaseDoneListeners, runs the purchase and steps frames until the
 * listener fires. The other tests call the DoIap methods and HandleMissingOrder of
 * NetworkRequestHandler directly, with their own callbacks. Expected amounts come from the
 * purchase definitions in DorreRioConfigManager. The first-charge flag is read before buying, so
 * the expected gem totals hold whether or not the pack was bought before.
 */
using System.Collections.Generic;
using System.Linq;
using Server.Functions;
using UnityEngine;
using Xunit;

// In-app purchases through the IAP handler that NetworkRequestHandler.Initialize creates, the in-client server and GameState.
[Collection("Game")]
public class IapJobTests
{
    private static GameState Client { get { return JobSteps.State; } }

    /// <summary>
    /// The configured amount of a purchase id; an unknown id throws from the dictionary indexer.
    /// </summary>
    private static int Amount(string purchase)
    {
        return (int)DorreRioConfigManager.Instance.qqConfigPurshaseDefs.purchaseDefsDict[purchase].amount;
    }

    // Buys as the currency shop's buttons do; answers whether the purchase went through.
    private static bool ShopPurchase(System.Action<CurrencyShopLogic> buy)
    {
        CurrencyShopLogic shop = new GameObject("CurrencyShop").AddComponent<CurrencyShopLogic>();
        // Stays null until the listener answers; the temporary shop object is destroyed once it
        // has.
        bool? success = null;
        shop.PurchaseDoneListeners += (ok, t) => success = ok;
        buy(shop);
        Assert.True(GameFixture.RunUntil(() => success.HasValue), "no answer");
        Object.Destroy(shop.gameObject);
        return success.Value;
    }

    [Fact]
    public void GemPackPaidAddsItsAmountTwiceOnTheFirstCharge()
    {
        JobSteps.SetBalance(0, 0);
        // Read before buying: on a first charge the pack pays double. With an amount of 100, the
        // first purchase gives 200 and the second brings the total to 300.
        bool first = Client.isFirstChargeDict["gemMedium"];

        Assert.True(ShopPurchase(shop => shop.DoPurchase(PurchaseType.gemMedium)));
        Assert.Equal(Amount("gemMedium") * (first ? 2 : 1), JobSteps.Gems);
        Assert.False(Client.isFirstChargeDict["gemMedium"]);

        Assert.True(ShopPurchase(shop => shop.DoPurchase(PurchaseType.gemMedium)));
        Assert.Equal(Amount("gemMedium") * (first ? 3 : 2), JobSteps.Gems);
        Assert.Equal(JobSteps.Gems, (int)GameStateProvider.Instance.GEMS);
    }

    [Fact]
    public void HeartPackPaidAddsItsHearts()
    {
        int hearts = (int)GameStateProvider.Instance.hearts;

        Assert.True(ShopPurchase(shop => shop.DoPurchase(PurchaseType.energySmall)));

        Assert.Equal(hearts + Amount("energySmall"), (int)GameStateProvider.Instance.hearts);
        Assert.Equal(hearts + Amount("energySmall"), Client.GameTickets.CurrentAmountInStorage);
    }

    [Fact]
    public void SaleGoodPaidDeliversItsHeroAndAGoodNotOnSaleIsRefused()
    {
        JobSteps.SetBalance(100, 10);
        bool? loaded = null;
        // Loads the sale list into the client before a good is picked from it.
        JobSteps.Client.UpdateOnSale(Singleton<GameController>.Instance.UserID, ok => loaded = ok);
        Assert.True(GameFixture.RunUntil(() => loaded.HasValue) && loaded.Value);
        // The first good paid in RMBS. Its sell-market entry must hold exactly one hero item, or
        // Single throws.
        GameConfigurationData.onSaleItem good = Client.ConfigurationData.GetOnSaleItems().First(i => i.currency == "RMBS");
        string hero = DorreRioConfigManager.Instance.qqConfigSellMarket.GetDataById(good.itemID).items.Single(i => i.Type == "hero").Id;
        // Count plus level is the measure, so the check below holds whether the new copy is
        // recorded as a card or as a level.
        int copies = Client.GetCardCount(hero) + Client.GetCardLevel(hero);

        Assert.True(ShopPurchase(shop => shop.PurchaseOnSaleGoods("goods" + good.itemID)));
        Assert.Equal(copies + 1, Client.GetCardCount(hero) + Client.GetCardLevel(hero));
        // Paid goods leave the 100 coins and 10 gems set above.
        Assert.Equal(100, JobSteps.Coins);
        Assert.Equal(10, JobSteps.Gems);

        // The first of these goods ids not on sale now; First throws if all three are on sale. Its
        // name is then parsed as a PurchaseType.
        string absent = new[] { "goods2", "goods6", "goods10" }.First(g => Client.ConfigurationData.GetOnSaleItems().All(i => "goods" + i.itemID != g));
        bool? success = null;
        JobSteps.Client.DoIapGoods((PurchaseType)System.Enum.Parse(typeof(PurchaseType), absent), (ok, t) => success = ok);
        Assert.True(GameFixture.RunUntil(() => success.HasValue), "no answer");
        Assert.False(success.Value);
        Assert.Equal(100, (int)GameStateProvider.Instance.COINS);
        Assert.Equal(10, (int)GameStateProvider.Instance.GEMS);
    }

    [Fact]
    public void CardPackPaidAddsItsCardsAndCostsNoCurrency()
    {
        JobSteps.SetBalance(100, 10);
        bool? success = null;
        List<string> received = null;

        // A card pack answers with the ids received. Their count must equal the pack's configured
        // amount, and each card must have a level above 0.
        JobSteps.Client.DoIapCards(PurchaseType.cardPackEpic, (ok, t, cards) => { success = ok; received = cards; });

        Assert.True(GameFixture.RunUntil(() => success.HasValue) && success.Value);
        Assert.Equal(Amount("cardPackEpic"), received.Count);
        Assert.All(received, id => Assert.True(Client.GetCardLevel(id) > 0, id));
        Assert.Equal(100, JobSteps.Coins);
        Assert.Equal(10, JobSteps.Gems);
    }

    [Fact]
    public void MissingOrderDeliversWhatWasPaid()
    {
        JobSteps.SetBalance(0, 0);
        bool first = Client.isFirstChargeDict["gemSmall"];
        bool done = false;

        // Delivers a paid purchase by its purchase id; the gems follow the first-charge flag as a
        // normal purchase does.
        JobSteps.Client.HandleMissingOrder("gemSmall", () => done = true);

        Assert.True(GameFixture.RunUntil(() => done));
        Assert.Equal(Amount("gemSmall") * (first ? 2 : 1), JobSteps.Gems);
        Assert.Equal(JobSteps.Gems, (int)GameStateProvider.Instance.GEMS);
    }
}

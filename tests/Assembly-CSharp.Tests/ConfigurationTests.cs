/*
 * Checks that the in-client server's config has every entry it looks up, that each config card has
 * a card definition, and that the client reads back the settings the server produces.
 * LoadClientConfiguration turns the server's settings into text and parses that text into a fresh
 * GameConfigurationData, the way the newSession response would arrive. The client values are then
 * compared one by one with the server's config tables.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Xunit;

// The game's configuration: what the in-client server loads from Resources/DorreRioConfig.json
// and what the client reads back from the "settings" of the newSession response.
public class ConfigurationTests
{
    private static GameConfigurationData LoadClientConfiguration()
    {
        // The round trip through text makes the client parse exactly what would be sent, not the
        // server's in-memory objects.
        JSONObject settings = JSONObject.Parse(Server.Functions.SettingsProvider.Instance.GenerateJsonObject().ToString());
        GameConfigurationData data = new GameConfigurationData();
        data.LoadDataFromJson(settings);
        return data;
    }

    [Fact]
    public void ServerFindsEveryPriceAndPurchaseItLooksUp()
    {
        DorreRioConfigManager config = DorreRioConfigManager.Instance;
        // Price keys that are looked up by name. MonthCard must also have a purchase definition,
        // which the next loop checks.
        foreach (string key in new[] { "cardSlotUnlock", "cardPackCommon", "cardPackRare", "cardPackEpic", "MonthCard", "coinsSmall" })
        {
            Assert.True(config.qqConfigPrices.pricesDict.ContainsKey(key), key);
        }
        foreach (string key in new[] { "gemSmall", "gemMedium", "gemBig", "gemHuge", "energySmall", "MonthCard", "cardPackCommon", "cardPackRare", "cardPackEpic" })
        {
            Assert.True(config.qqConfigPurshaseDefs.purchaseDefsDict.ContainsKey(key), key);
        }
        // Every consumable needs both a price and a purchase definition.
        foreach (string consumable in config.qqConfigConsumables.consumablesDict.Keys)
        {
            Assert.True(config.qqConfigPrices.pricesDict.ContainsKey(consumable), consumable);
            Assert.True(config.qqConfigPurshaseDefs.purchaseDefsDict.ContainsKey(consumable), consumable);
        }
        Assert.True(config.qqConfigRewards.rewardsDict.ContainsKey("TutorialLuckyPack"));
        Assert.NotNull(config.qqConfigEventGroups.GetEventByEventId(5000001));
        Assert.NotNull(config.qqConfigEventGroups.GetEventByEventId(8000001));
        foreach (string kind in new[] { "tutorial", "normal", "bonus" })
        {
            // Each mission kind needs at least five reward entries.
            Assert.True(config.qqConfigMissionRewards.missionRewardsDict[kind].missionRewardsDict.Count >= 5, kind);
        }
        Assert.True(config.qqConfigMissonDifficultyTables.missionDifficultyTablesList.Count >= 5);
    }

    [Fact]
    public void EveryCardOfTheConfigHasADefinition()
    {
        Dictionary<string, DorreRioConfigCard> cards = DorreRioConfigManager.Instance.qqConfigCards.configCardsDict;
        // The counts are equal and every config id has a definition, which ties the two lists
        // together one to one.
        Assert.Equal(cards.Count, CardDefinitions.CardDefinitionsList.Count);
        foreach (string id in cards.Keys)
        {
            Assert.NotNull(CardDefinitions.GetDefinitionForCardId(id));
        }
        foreach (string hero in new[] { "1001", "1002", "1003", "1004", "1005" })
        {
            // Every hero id must be typed either as a Hero or as a Jugg.
            CardDefinition.CardType type = CardDefinitions.GetDefinitionForCardId(hero).Type;
            Assert.True(type == CardDefinition.CardType.Hero || type == CardDefinition.CardType.Jugg, hero);
        }
        foreach (EvolvableCardDefinition evolvable in CardDefinitions.GetEvolvableDefinitions())
        {
            DorreRioConfigCardEvolve evolve = DorreRioConfigManager.Instance.qqConfigCardEvolves.cardEvolvesDict[evolvable.ID];
            // The evolve requirements must match in order: requirement1, then requirement2, then
            // requirement3.
            Assert.Equal(new[] { evolve.requirement1, evolve.requirement2, evolve.requirement3 }, evolvable.CardsRequiredForMerge);
        }
        FireHeroCardDefinition fireHero = Assert.IsType<FireHeroCardDefinition>(CardDefinitions.GetDefinitionForCardId("43"));
        // Card 43 is a fire-hero card tied to hero "1001".
        Assert.Equal("1001", fireHero.EquipedHero);
    }

    [Fact]
    public void ClientReadsTheSettingsTheServerWrites()
    {
        GameConfigurationData data = LoadClientConfiguration();

        // The config values are cast to the client's types before they are compared.
        Assert.Equal((float)DorreRioConfigConfig.heartRegenerationTimeInSeconds, data.HeartsRegenerationTime);
        Assert.Equal((int)DorreRioConfigConfig.coinsPerGem, data.CoinsPerGem);

        GameConfigurationData.IapPurchaseData gems = Assert.IsType<GameConfigurationData.IapPurchaseData>(data.GetPurchaseDataForType(PurchaseType.gemSmall));
        Assert.Equal((int)DorreRioConfigManager.Instance.qqConfigPurshaseDefs.purchaseDefsDict["gemSmall"].amount, gems.amount);
        // The price string the client builds has exactly two parts separated by a space.
        Assert.Equal(2, gems.priceString.Split(' ').Length);

        GameConfigurationData.NonIapPurchaseData pack = Assert.IsType<GameConfigurationData.NonIapPurchaseData>(data.GetPurchaseDataForType(PurchaseType.cardPackCommon));
        DorreRioConfigPrice packPrice = DorreRioConfigManager.Instance.qqConfigPrices.pricesDict["cardPackCommon"];
        Assert.Equal((int)packPrice.price, pack.purchaseCost);
        // The client's currency enum must print the same text as the config's currency name.
        Assert.Equal(packPrice.currency, pack.currencyName.ToString());

        Assert.Equal(new List<PurchaseType> { PurchaseType.coinsSmall, PurchaseType.coinsMedium, PurchaseType.coinsBig, PurchaseType.coinsHuge }, data.GetCoinPurchases());
        Assert.Equal(DorreRioConfigManager.Instance.qqConfigCardUpgrades.cardUpgradesDict.Count, data.GetAvailableCardUpgradeLevelUpCount());
        // The upgrade table is keyed by level, so level 1's rare cost is entry 1's rare value.
        Assert.Equal((int)DorreRioConfigManager.Instance.qqConfigCardUpgrades.cardUpgradesDict[1].rare, data.GetUpgradeCostForCard(1, CardDefinition.CardType.Rare));

        Assert.Equal(new[] { "head", "body", "arms", "feet" }, data.customizationItemCategories);
        foreach (DorreRioConfigCustomization item in DorreRioConfigManager.Instance.qqConfigCustomizations.customizationsDict.Values)
        {
            GameConfigurationData.CustomizationItemDefinition def = data.GetCustomizationItemDefinition(item.name);
            Assert.Equal(item.category, def.category);
            Assert.Equal(item.user, def.heroID);
            Assert.Equal((int)item.price, def.price);
        }
        // Hero "" must have an entry too, because the player starts with that hero.
        foreach (string heroCard in new[] { "", "1001", "1002", "1003", "1004", "1005" })
        {
            Assert.True(data.HeroCannotEquipedCards.ContainsKey(heroCard), heroCard);
        }
        Assert.NotNull(data.GetRewardDef(AchievementType.AchievementFever.ToString()));
        // Reviving at index 0 must already cost something.
        Assert.True(data.GetCostForRevive(0).amount > 0);
    }
}

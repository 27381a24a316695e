using Server.Functions;
using UnityEngine.SceneManagement;
using Xunit;

// Steps the job tests share: set the server player's state and load it into the client as the game does.
internal static class Jobs
{
    public static GameState Client { get { return Singleton<GameState>.Instance; } }

    public static NetworkRequestHandler Handler { get { return Singleton<GameController>.Instance.ServerHandler; } }

    public static int Coins { get { return Client.Wallet.GetBalanceForCurrency(Wallet.Currency.COINS); } }

    public static int Gems { get { return Client.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS); } }

    // Gives the server player these balances, then resyncs the client through a new session.
    public static void SetBalance(double coins, double gems)
    {
        GameStateProvider.Instance.COINS = coins;
        GameStateProvider.Instance.GEMS = gems;
        GameStateProvider.Instance.SaveGameStates();
        Resync();
    }

    // The game's resync: back to the initialize scene, a new session, and the main menu.
    public static void Resync()
    {
        Singleton<GameController>.Instance.ClientIsOutOfSync(false, true, true);
        GameFixture.RunUntil(() => SceneTable.LoadedLevelName != "main_menu", 50);
        Assert.True(GameFixture.RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && MainMenuController.DoesInstanceExist && !Singleton<GameController>.Instance.IsResyncing, 3000), "the resync did not reach the main menu");
        Assert.Equal((int)GameStateProvider.Instance.COINS, Coins);
        Assert.Equal((int)GameStateProvider.Instance.GEMS, Gems);
    }

}

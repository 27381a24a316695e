/*
 * Checks that starting the game loads the in-client server's player into the client, and that a
 * saved player survives a restart. The second test runs Host.dll as a separate dotnet process
 * twice in the same fresh temporary folder and compares the "User: " and "Coins: " lines the two
 * runs print.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[Collection("Game")]
public class StartTests
{
    [Fact]
    public void StartLoadsThePlayerOfTheInClientServerIntoGameState()
    {
        Server.Functions.GameStateProvider server = Server.Functions.GameStateProvider.Instance;
        GameState state = Singleton<GameState>.Instance;

        Assert.Equal(server.GUID, Singleton<GameController>.Instance.UserID);
        Assert.Equal((int)server.COINS, state.Wallet.GetBalanceForCurrency(Wallet.Currency.COINS));
        Assert.Equal((int)server.GEMS, state.Wallet.GetBalanceForCurrency(Wallet.Currency.GEMS));
        Assert.True(state.GameTickets.CurrentAmountInStorage > 0);
        Assert.True(state.ConfigurationData.CoinsPerGem > 0);
    }

    [Fact]
    public void SecondStartKeepsTheSavedPlayer()
    {
        // A unique folder keeps this save apart from other tests, while sharing it between the two
        // runs lets the second one load what the first saved.
        string folder = Path.Combine(Path.GetTempPath(), "monsu-host-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string[] first = RunHost(folder);
        string[] second = RunHost(folder);

        // The user id is the second space-separated word of the single "User: " line.
        string user = first.Single(l => l.StartsWith("User: ")).Split(' ')[1];
        Assert.True(user.Length > 0);
        Assert.Equal(user, second.Single(l => l.StartsWith("User: ")).Split(' ')[1]);
        Assert.Equal(first.Single(l => l.StartsWith("Coins: ")), second.Single(l => l.StartsWith("Coins: ")));
        Assert.Contains("Scene: main_menu", second);
    }

    private static string[] RunHost(string folder)
    {
        string host = Path.Combine(System.AppContext.BaseDirectory, "Host.dll");
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + host + "\" 400") { WorkingDirectory = folder, RedirectStandardOutput = true, UseShellExecute = false };
        using (Process process = Process.Start(info))
        {
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
            // Trailing carriage returns are trimmed so that exact line matches such as "Scene:
            // main_menu" work with either line ending.
            return output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        }
    }
}

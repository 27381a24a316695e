using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game once, as the host does, on a player saved in a fresh folder, and runs it to the main menu.
public class GameFixture
{
    public string Folder { get; private set; }

    public GameFixture()
    {
        // A new folder per run keeps saved state from any earlier run out; the "N" format gives 32
        // hex digits with no hyphens.
        Folder = Path.Combine(Path.GetTempPath(), "monsu-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        // Set before Program.Start so that the game reads and writes its prefs only in the fresh
        // folder.
        PlayerPrefs.FilePath = Path.Combine(Folder, "playerprefs.json");
        Program.Start();
        Assert.True(RunUntil(() => SceneTable.LoadedLevelName == "main_menu" && MainMenuController.DoesInstanceExist, 3000), "the game did not reach the main menu");
        PlayerLoop.Run(30);
    }

    // Runs frames until the condition holds; false when it never did.
    public static bool RunUntil(Func<bool> condition, int maxFrames = 600)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return true;
            PlayerLoop.Step();
        }
        // One last check after the final frame, so a condition met on the last step still counts.
        return condition();
    }
}

/// <summary>
/// Every "Game" test shares this one started game; with parallelization off, they run one after
/// another.
/// </summary>
[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

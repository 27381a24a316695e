using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Closing the game: the back button on the main menu's first view asks the channel SDK to exit, and the close application button quits.
[Collection("Game")]
public class CloseApplicationJobTests
{
    private static void PressBack()
    {
        Program.Key("Escape");
        PlayerLoop.Run(3);
    }

    [Fact]
    public void CancelledExitKeepsTheGameRunningAndConfirmedExitOrCloseButtonQuits()
    {
        JobSteps.Resync();
        try
        {
            // The SDK's answer to the exit request. With false the player stays, and nothing asks
            // to quit.
            VkSdk.ExitAnswer = false;
            PressBack();
            Assert.False(Application.QuitRequested);
            // More frames to show that the cancelled exit neither quits later nor leaves the main
            // menu.
            PlayerLoop.Run(10);
            Assert.Equal("main_menu", SceneTable.LoadedLevelName);
            Assert.True(MainMenuController.DoesInstanceExist);

            VkSdk.ExitAnswer = true;
            PressBack();
            Assert.True(Application.QuitRequested);

            // Reset so that only the button tap can set it again.
            Application.QuitRequested = false;
            // The button is made here. Two frames let it start before the tap.
            new GameObject("close_application_button").AddComponent<CloseApplicationButton>();
            PlayerLoop.Run(2);
            Assert.True(Program.Tap("close_application_button"));
            Assert.True(Application.QuitRequested);
        }
        finally
        {
            // the game goes on for the other tests
            VkSdk.ExitAnswer = false;
            Application.QuitRequested = false;
            Object.Destroy(GameObject.Find("close_application_button"));
            JobSteps.Resync();
        }
    }
}

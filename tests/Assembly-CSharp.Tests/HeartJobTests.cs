/*
 * Checks the hearts on both sides after each step: the client's GameTickets storage and the server
 * player's hearts field. AtMission sets the mission index, the heart count and how many minutes
 * ago the heart timer started, then resyncs, so each test begins from a known state. Runs go
 * through JobSteps, heart requests through the client handler, and the ad test taps the dialog's
 * button through its input receiver.
 */
using System;
using UnityEngine;
using Xunit;
using static JobSteps;

// Hearts: a run costs one, they come back by the clock, heart drags and the ad heart.
[Collection("Game")]
public class HeartJobTests
{
    private static int Hearts { get { return State.GameTickets.CurrentAmountInStorage; } }

    [Fact]
    public void RunCostsAHeartOnceTheTutorialMissionsAreDone()
    {
        AtMission(0);
        Run(GameController.GameMode.Mission, 10f, 0, 0, 0);
        // A mission run at index 0 leaves the 5 hearts; the classic run at index 5 below takes
        // one.
        Assert.Equal(5, Hearts);
        Assert.Equal(5, Player.hearts);

        AtMission(5);
        Run(GameController.GameMode.Classic, 10f, 0, 0, 0);
        Assert.Equal(4, Hearts);
        Assert.Equal(4, Player.hearts);
        // The timer for the next heart restarts near 3600 seconds; the range allows for the time
        // spent between the run and this check.
        Assert.InRange(State.GameTickets.GetTimeToRegenerateNextItem(), 3590f, 3600f);
    }

    [Fact]
    public void HeartsRegenerateByTheClock()
    {
        // 2 hearts with the timer started 150 minutes ago. At 3600 seconds per heart, 150 minutes
        // give two hearts plus 30 minutes toward a third: 4 hearts and about 1800 seconds left.
        AtMission(5, 2, 150);
        Assert.Equal(4, Hearts);
        Assert.InRange(State.GameTickets.GetTimeToRegenerateNextItem(), 1790f, 1800f);

        Run(GameController.GameMode.Classic, 10f, 0, 0, 0);

        Assert.Equal(3, Player.hearts);
        Assert.Equal(3, Hearts);
    }

    [Fact]
    public void HeartDragRefillsHeartsOncePerDrag()
    {
        // One drag of each size is set on the server player; AtMission below saves it with 0
        // hearts and resyncs.
        Player.heartDragSmallCount = 1;
        Player.heartDragMediumCount = 1;
        Player.heartDragBigCount = 1;
        AtMission(0, 0);
        Assert.Equal(0, Hearts);

        Answer(done => Client.UseHeartDrag(HeartDragType.mediumDrag, done));
        Assert.Equal((int)DorreRioConfigConfig.mediumHeartDragRecover, Hearts);
        Assert.Equal(0, State.GameTickets.GetCurrentMediumDragAmount());
        Assert.Equal(1, State.GameTickets.GetCurrentSmallDragAmount());

        // A second medium drag with none left changes neither the client's hearts nor the
        // server's.
        Answer(done => Client.UseHeartDrag(HeartDragType.mediumDrag, done));
        Assert.Equal((int)DorreRioConfigConfig.mediumHeartDragRecover, Hearts);
        Assert.Equal((int)DorreRioConfigConfig.mediumHeartDragRecover, Player.hearts);
    }

    [Fact]
    public void WatchedAdGivesAHeartUpToTheMaximum()
    {
        AtMission(0, 0);
        PlayerLoop.Run(5);
        MainMenuController menu = SceneSingletonRequireExisting<MainMenuController>.Instance;
        menu.NotEnoughEnergy();
        MenuJobTests.Shown("not_enough_hearts_dialog");
        IInputReceiver watchAd = menu.notEnoughHeartsDialog.watchAdButton;
        try
        {
            // With AdWatchedAnswer unset, the tap brings no heart.
            Tap(watchAd);
            PlayerLoop.Run(10);
            Assert.Equal(0, Hearts);

            // Setting AdWatchedAnswer makes the ad count as watched. The finally block clears it
            // again, so other tests see unwatched ads.
            VkSdk.AdWatchedAnswer = true;
            Tap(watchAd);
            Assert.True(GameFixture.RunUntil(() => Hearts == 1));
            Assert.Equal(1, Player.hearts);
        }
        finally
        {
            VkSdk.AdWatchedAnswer = false;
        }

        // At 5 hearts the ad request still answers true, but the count stays at 5.
        AtMission(0, 5);
        Assert.True(Answer<bool>(done => Client.WatchAddHeartAd(done)));
        Assert.Equal(5, Hearts);
    }

    private static void Tap(IInputReceiver button)
    {
        // A ray starting 10 units in front of the button and pointing forward, passed to a start
        // and an end click, acts as a click on the button's position.
        Ray ray = new Ray(((Component)button).transform.position + Vector3.back * 10f, Vector3.forward);
        button.OnStartClick(true, Vector2.zero, ray);
        button.OnEndClick(true, Vector2.zero, ray);
    }
}

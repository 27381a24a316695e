/*
 * Finds the scheduler's private AndroidLocalNotifications by reflection and inspects what it has
 * scheduled after OnApplicationPause(true) is sent to all objects, then checks that
 * OnApplicationPause(false) empties the list. Hearts sets the server-side heart count and resyncs,
 * so the client's regenerating storage starts from a known amount. The first test expects a
 * hearts-full notice timed by the missing hearts; the second expects none at full hearts and a
 * bonus-mission reminder only while the deadline is far enough away.
 */
using System;
using System.Linq;
using System.Reflection;
using Boomlagoon.Monsu.Notifications;
using UnityEngine;
using Xunit;

// Local notifications that LocalNotificationScheduler, started in the first scene, schedules when the game goes to the background and cancels when it comes back.
[Collection("Game")]
public class NotificationJobTests
{
    private static AndroidLocalNotifications Device
    {
        get
        {
            LocalNotificationScheduler scheduler = GameObject.Find("local_notifications").GetComponent<LocalNotificationScheduler>();
            // Reads the private localNotifications field of the LocalNotificationScheduler on the
            // local_notifications object, because the test needs its Scheduled list.
            return (AndroidLocalNotifications)typeof(LocalNotificationScheduler).GetField("localNotifications", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scheduler);
        }
    }

    private static DateTime FireDate(string id)
    {
        // Single throws unless exactly one scheduled notification carries the id, so a duplicate
        // also fails the test.
        return Device.Scheduled.Single(n => n.UserInfo[LocalNotification.NotificationId] == id).FireDate;
    }

    private static bool Scheduled(string id)
    {
        return Device.Scheduled.Any(n => n.UserInfo[LocalNotification.NotificationId] == id);
    }

    private static void Pause()
    {
        PlayerLoop.SendToAll("OnApplicationPause", true);
    }

    private static void Resume()
    {
        PlayerLoop.SendToAll("OnApplicationPause", false);
        PlayerLoop.Run(2);
    }

    // Sets the player's hearts on the server and reloads the client.
    private static void Hearts(int hearts)
    {
        JobSteps.Player.hearts = hearts;
        JobSteps.Player.heartTime = DateTime.Now.ToString();
        JobSteps.Player.SaveGameStates();
        // Resync reloads the client from the server; the assert checks that GameTickets now holds
        // the new count.
        JobSteps.Resync();
        Assert.Equal(hearts, JobSteps.State.GameTickets.CurrentAmountInStorage);
    }

    [Fact]
    public void GoingToTheBackgroundSchedulesRetentionAndHeartsFullAndComingBackCancelsThem()
    {
        Hearts(3);
        RegeneratingStorage hearts = JobSteps.State.GameTickets;

        // Taken before the pause, so fire dates computed during it fall at or after these bounds.
        DateTime now = DateTime.Now;
        Pause();

        Assert.Equal(Boomlagoon.Localization.Localization.ActiveLanguage.PushHeartsFull(), Device.Scheduled.Single(n => n.UserInfo[LocalNotification.NotificationId] == "heartsRegenerated").Message);
        // Fire time is the missing hearts times the regeneration time, e.g. with 5 as the maximum
        // and 300 s per heart, (5 - 3) * 300 = 600 s from now, with up to a minute of slack.
        Assert.InRange(FireDate("heartsRegenerated"), now.AddSeconds((hearts.MaximumRegeneratingCapacity - 3) * hearts.RegenerationTimeInSeconds), now.AddSeconds((hearts.MaximumRegeneratingCapacity - 3) * hearts.RegenerationTimeInSeconds + 60));
        Assert.InRange(FireDate("day7Local"), now.AddDays(7), now.AddDays(7).AddMinutes(1));
        // day30Local is measured with a calendar month, not with 30 days.
        Assert.InRange(FireDate("day30Local"), now.AddMonths(1), now.AddMonths(1).AddMinutes(1));
        // the in-client server gives no bonus mission deadline
        Assert.Null(JobSteps.State.CurrentWeeklyMissions.BonusMissionEndTime);
        Assert.False(Scheduled("bonusMissionLocal"));

        Resume();
        // Coming back cancels every scheduled notification.
        Assert.Empty(Device.Scheduled);
    }

    [Fact]
    public void HeartsFullAreNotNotifiedAndTheBonusMissionIsNotifiedTwoHoursBeforeItEnds()
    {
        Hearts(JobSteps.State.GameTickets.MaximumRegeneratingCapacity);
        MissionManager missions = JobSteps.State.CurrentWeeklyMissions;
        try
        {
            // The deadline comes from the game's TimeManager while the bounds use DateTime.Now;
            // the reminder is expected two hours before the end, about three hours from now,
            // within a minute either way.
            missions.BonusMissionEndTime = Singleton<TimeManager>.Instance.GetCurrentTime().AddHours(5);
            DateTime now = DateTime.Now;
            Pause();
            Assert.False(Scheduled("heartsRegenerated"));
            Assert.InRange(FireDate("bonusMissionLocal"), now.AddHours(3).AddMinutes(-1), now.AddHours(3).AddMinutes(1));
            Resume();

            // less than two hours left: no notification
            missions.BonusMissionEndTime = Singleton<TimeManager>.Instance.GetCurrentTime().AddHours(1);
            Pause();
            Assert.False(Scheduled("bonusMissionLocal"));
            Assert.True(Scheduled("day7Local"));
        }
        finally
        {
            // Restoring null puts back the server's empty deadline for later tests, and Resume
            // clears whatever the last pause scheduled.
            missions.BonusMissionEndTime = null;
            Resume();
        }
    }
}

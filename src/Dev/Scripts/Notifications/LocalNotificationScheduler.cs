/*
 * A persistent scene singleton that queues retention and reminder notifications when the app
 * pauses and clears them when it launches or resumes. On pause it queues a seven-day and a
 * one-month message. It adds a bonus-mission reminder two hours before that mission ends, if that
 * point is still ahead, and a full-hearts message timed to when ticket regeneration refills
 * storage. Every call goes through the Android implementation held in one field.
 */
using System;
using UnityEngine;
using Boomlagoon.Localization;

namespace Boomlagoon.Monsu.Notifications {
    public class LocalNotificationScheduler : SceneSingleton<LocalNotificationScheduler>
    {
        private readonly LocalNotifications localNotifications = new AndroidLocalNotifications();

        protected override void Awake() 
        {
            base.Awake();
            // Kept across scene loads so pause and resume events keep arriving.
            DontDestroyOnLoad(this);

            localNotifications.AppLaunched();
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                localNotifications.Schedule(
                    new LocalNotification(
                        fireDate: DateTime.Now.AddDays(7), 
                        message: Localization.Localization.ActiveLanguage.SevenDayRetention(),
                        id: "day7Local"
                        )
                    );

                localNotifications.Schedule(
                    new LocalNotification(
                        fireDate: DateTime.Now.AddMonths(1),
                        message: Localization.Localization.ActiveLanguage.ThirtyDayRetention(),
                        id: "day30Local"
                        )
                    );

                var bonusTime = Singleton<GameState>.Instance.CurrentWeeklyMissions.BonusMissionEndTime;

                if (bonusTime != null)
                {
                    DateTime notifyTime = (DateTime)bonusTime;
                    // Remaining time minus two hours, measured against TimeManager's clock. For
                    // example, an end 5 h away gives 3 h, so the notification fires 3 h after
                    // DateTime.Now.
                    var deltaTime = notifyTime.Subtract(Singleton<TimeManager>.Instance.GetCurrentTime()).Subtract(new TimeSpan(0, 2, 0, 0));

                    if (deltaTime.TotalSeconds > 0)
                    {
                        localNotifications.Schedule(
                            new LocalNotification(
                                fireDate: DateTime.Now.Add(deltaTime), // 2 hrs before the bonus mission ends
                                message: Localization.Localization.ActiveLanguage.PushBonusMission(),
                                id: "bonusMissionLocal"
                            )
                        );
                    }
                }

                if (Singleton<GameController>.Instance.GameTickets != null)
                {
                    var missingTicketCnt = Singleton<GameController>.Instance.GameTickets.MaximumRegeneratingCapacity - Singleton<GameController>.Instance.GameTickets.CurrentAmountInStorage;
                    if (missingTicketCnt > 0)
                    {
                        // Assumes one regeneration period per missing ticket: 3 missing at 600 s
                        // each gives a fire time 1800 s from now.
                        var ticketRegenTime = missingTicketCnt * Singleton<GameController>.Instance.GameTickets.RegenerationTimeInSeconds;

                        localNotifications.Schedule(
                            new LocalNotification(
                                fireDate: DateTime.Now.AddSeconds(ticketRegenTime),
                                message: Localization.Localization.ActiveLanguage.PushHeartsFull(),
                                id: "heartsRegenerated"
                            )
                        );
                    }
                }
            }
            else
            {
                // Resuming drops everything queued, so the next pause schedules again from the
                // current state.
                localNotifications.AppLaunched();
            }
        }
    }
}

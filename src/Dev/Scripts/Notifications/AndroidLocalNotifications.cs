/*
 * Keeps scheduled notifications in memory, keyed by their "nid" user-info entry, and logs each
 * one. Scheduling an id again replaces the earlier entry, and AppLaunched logs and drops
 * everything pending.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Boomlagoon.Monsu.Notifications {
    public class AndroidLocalNotifications : LocalNotifications
    {
        private readonly Dictionary<string, LocalNotification> scheduled = new Dictionary<string, LocalNotification>();

        public ICollection<LocalNotification> Scheduled
        {
            get { return scheduled.Values; }
        }

        public void AppLaunched()
        {
            // the player is back: pending notifications are cancelled and scheduled again on pause
            foreach (var notification in scheduled.Values)
            {
                Debug.Log("Local notification cancelled: " + notification.UserInfo[LocalNotification.NotificationId]);
            }
            scheduled.Clear();
        }

        public void Schedule(LocalNotification localNotification)
        {
            // Throws KeyNotFoundException when the notification has no nid entry.
            string id = localNotification.UserInfo[LocalNotification.NotificationId];
            // Indexer assignment overwrites a repeated id instead of throwing.
            scheduled[id] = localNotification;
            Debug.Log("Local notification scheduled: " + id + " at " + localNotification.FireDate + ": " + localNotification.Message);
        }
    }
}

/*
 * Holds a notification's fire time, message and string user info. The three-argument constructor
 * chains to the empty one, so UserInfo exists before the id is stored under "nid".
 */
using System;
using System.Collections.Generic;

namespace Boomlagoon.Monsu.Notifications {
    public class LocalNotification
    {
        public const string NotificationId = "nid";

        public LocalNotification()
        {
            UserInfo = new Dictionary<string, string>();
        }

        public LocalNotification(DateTime fireDate, string message, string id) : this()
        {
            FireDate = fireDate;
            Message = message;
            UserInfo[NotificationId] = id;
        }

        public DateTime FireDate { get; set; }
        public string Message { get; set; }
        public Dictionary<string, string> UserInfo { get; set; }
    }
}

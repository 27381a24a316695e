/*
 * A LocalNotifications implementation whose two methods do nothing.
 */
namespace Boomlagoon.Monsu.Notifications {
    public class NoopLocalNotifications : LocalNotifications
    {
        public void AppLaunched()
        {

        }

        public void Schedule(LocalNotification localNotification)
        {

        }
    }
}

namespace Boomlagoon.Monsu.Notifications {
    public class AndroidLocalNotifications : LocalNotifications
    {
        public void AppLaunched()
        {

        }

        public void Schedule(LocalNotification localNotification)
        {

        }
    }
}

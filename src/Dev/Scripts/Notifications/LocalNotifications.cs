namespace Boomlagoon.Monsu.Notifications {
    /// <summary>
    /// Local notifications of the device: scheduled when the app goes to the background,
    /// cancelled when it is launched or resumed.
    /// </summary>
    public interface LocalNotifications
    {
        void AppLaunched();

        void Schedule(LocalNotification localNotification);
    }
}

/*
 * Holds notification windows that survive scene loads. Construction instantiates the
 * achievement_notification resource prefab, marks it DontDestroyOnLoad and stores its
 * CrossSceneNotification component under AchievementsDialog. GetNotificationDialog returns null
 * for an unregistered type, and each new instance creates its own window.
 */
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using Boomlagoon.Monsu.Analytics;

public class CrossSceneNotifications {
    public enum NotificationDialogType
    {
        AchievementsDialog
    }
	
	protected Dictionary<NotificationDialogType, CrossSceneNotification> notifications = new Dictionary<NotificationDialogType, CrossSceneNotification>();
	
	public CrossSceneNotifications() {
		InitializeNotifications();
	}
	
	public CrossSceneNotification GetNotificationDialog(NotificationDialogType type)
	{
		return notifications.ContainsKey(type) ? notifications[type] : null;
	}
	
	protected void InitializeNotifications()
	{
		GameObject achievementsWindow = GameObject.Instantiate(Resources.Load("achievement_notification")) as GameObject;
		GameObject.DontDestroyOnLoad(achievementsWindow);
		notifications[NotificationDialogType.AchievementsDialog] = achievementsWindow.GetComponent<CrossSceneNotification>();
	}
}

/*
 * On the tracked event, while the achievement is active, progress is set to the current weekly
 * mission index. The achievement completes once that index reaches the target, and every update is
 * reported to the manager.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class AchievementMissionComplete : AccumulateEventAchievement
{
    public AchievementMissionComplete (AchievementType id, string name, string icon, string localizationId, int currentCount, int completedCount, string requiresAchievement, GameEvent eventTotrack) : base (id, name, icon, localizationId, currentCount, completedCount, requiresAchievement, eventTotrack)
    {
    }

    public override void EventOccurred(GameEvent e, object data)
    {
        if (e != trackEvent || !IsActive)return;
        CurrentCount = GameState.Instance.CurrentWeeklyMissions.CurrentActiveMissionIndex;
        if (CurrentCount >= CompletedCount)
        {
            QuestCompleted();
        }
        manager.AchievementStateChanged();
    }
}

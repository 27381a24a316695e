/*
 * On the tracked event, while the achievement is active, progress is replaced by GameState's owned
 * hero count rather than added to. Reaching the target completes it, and each update is reported
 * to the manager.
 */
using UnityEngine;

public class CardCollectionAchievement : AccumulateEventAchievement
{
    public CardCollectionAchievement (AchievementType id, string name, string icon, string localizationId, int currentCount, int completedCount, string requiresAchievement, GameEvent eventTotrack) : base (id, name, icon, localizationId, currentCount, completedCount, requiresAchievement, eventTotrack)
    {
    }
    
    public override void EventOccurred(GameEvent e, object data)
    {
        if (e != trackEvent || !IsActive)return;
        CurrentCount = GameState.Instance.OwnedCards.ownedHerosCount;
        if (CurrentCount >= CompletedCount)
        {
            QuestCompleted();
        }
        manager.AchievementStateChanged();
    }
}

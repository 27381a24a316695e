/*
 * In the open-ended run mode, the tracked event raises progress to GameState's best score when
 * that score is higher, and the achievement completes at the target.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ClassicModeHighScoreAchievement : AccumulateEventAchievement
{
    public ClassicModeHighScoreAchievement (AchievementType id, string name, string icon, string localizationId, int currentCount, int completedCount, string requiresAchievement, GameEvent eventTotrack) : base (id, name, icon, localizationId, currentCount, completedCount, requiresAchievement, eventTotrack)
    {
    }
    
    public override void EventOccurred(GameEvent e, object data)
    {
        if (e != trackEvent || GameController.CurrentGameMode != GameController.GameMode.OpenEndedRun || IsAchievementCompleted)return;
        // Progress never goes down, because an equal or lower best score returns here.
        if(CurrentCount >= GameState.Instance.BestScore)return;
        CurrentCount = GameState.Instance.BestScore;
        if (CurrentCount >= CompletedCount)
        {
            QuestCompleted();
            // The manager is told of a change only when the target is reached.
            manager.AchievementStateChanged();
        }
    }
}

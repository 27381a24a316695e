/*
 * Shows how many achievements are completed out of the total, recounting them each time the dialog
 * is enabled.
 */
using UnityEngine;

public class AchievementDialog : BasicDialog
{
    public ScalableText achievementCounter;

    protected override void OnEnable()
    {
        base.OnEnable();
        RefreshAchievementCounter();
    }

    void RefreshAchievementCounter()
    {
        int amount = 0;
        int completed = 0;

        foreach (Achievement achievement in Singleton<GameState>.Instance.AchievementsManager.GetAchievements())
        {
            amount++;
            if (achievement.IsAchievementCompleted) completed++;
        }

        // For example, 3 completed out of 10 achievements gives "3/10".
        achievementCounter.Text = completed + "/" + amount;
    }
}

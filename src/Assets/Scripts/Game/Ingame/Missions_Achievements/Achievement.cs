using UnityEngine;

/// <summary>
/// Base class for all Achievements
/// </summary>
public abstract class Achievement : AbstractMission
{
    /// <summary>
    /// Returns if the quest is completed. 
    /// </summary>
    public override bool IsCompleted
    {
        get
        {
            return this.CurrentCount >= CompletedCount;
        }
    }

    public override string VisualProgressDescription
    {
        get { return Singleton<Localizer>.Instance.GetStringFromIdentifier("AchievementCompleted"); }
    }

    public override Sprite MissionCompletedReward
    {
        get
        {
            return Resources.Load<Sprite>(IconName);
        }
    }



    /// <summary>
    /// Create new Abstract mission
    /// </summary>
    /// <param name="id">ID eg DIAMOND_20</param>
    /// <param name="name">name eg Diamond!</param>
    /// <param name="icon">icon (atlas name like "Daily_Params_03")</param>
    /// <param name="completedCount">count to complete mission</param>
    /// <param name="requiresMission">will only be shown if that mission is completed. May be null.</param>
    protected Achievement(AchievementType id, string name, string icon, string descriptionToLocalize, int currentCount, int completedCount, string requiresMission) : base(id, name, icon, descriptionToLocalize, currentCount, completedCount, requiresMission)
    {

    }
    /// <summary>
    /// Called if quest is completed and not already counted as completed. Must call "base"
    /// </summary>
    public override void QuestCompleted()
    {
        manager.AchievementCompleted(this);
        base.QuestCompleted();
    }

    public override void NewMissionActivated()
    {
        //silent
    }
}

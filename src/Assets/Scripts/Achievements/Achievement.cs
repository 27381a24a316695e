/*
 * Abstract base for one achievement. It stores the target and current counts, the reward, the
 * claim and completion flags, and whether its prerequisite achievement is done. Initialize links
 * it to a manager and either activates it at once or subscribes to the prerequisite's completion
 * event, so Activate runs when that prerequisite reaches QuestCompleted. Subclasses override
 * EventOccurred to advance CurrentCount and call QuestCompleted, which tells the manager first and
 * then this achievement's own listeners. Progress is exchanged as a remaining count (target minus
 * current), and LastSyncedProgress keeps the last value received so unchanged progress can be
 * skipped.
 */
using Boomlagoon.JSON;
using UnityEngine;

public abstract class Achievement
{
    public delegate void AchievementDidComplete(Achievement ach);
    public AchievementType AchievementId {get; protected set;}
    public string Name {get; protected set;}
    public string IconId {get; protected set;}
    /// <summary>
    /// Must be the exact AchievementType member name, because Initialize parses it and
    /// RequiredAchievementCompleted compares it with the completed achievement's ToString.
    /// </summary>
    public string Requirement { get; set; } //Another achievement ID
    public bool RequirementsDone{ get; protected set; }

    public bool IsActive
    {
        // Subclasses check this before counting, so finished achievements and ones still waiting
        // on a prerequisite ignore events.
        get { return !IsAchievementCompleted && RequirementsDone; }
    }

    protected AchievementManagerBase manager;

    public virtual float VisualProgressRatio
    {
        get { return (float)CurrentCount / (float)CompletedCount; }
    }
    
    public virtual string VisualProgressDescription
    {
        get { return CurrentCount + "/" + CompletedCount; }
    }

    public virtual string Description
    {
        get {
            // The localization id picks a formatting function that receives the target count, so
            // achievements sharing an id still get text matching their own target.
            return UtilityFunctions.GetLocalizationFunctionForIdentifier(localization)(CompletedCount);
        }
    }
    protected string localization;

    public int CompletedCount{get; protected set;}
    public int CurrentCount{get; protected set;}
    public bool IsAchievementCompleted { get; protected set; }
    public bool IsAchievementClaimed { get; protected set; }
    public ResourceType RewardType {get; protected set;}
    public int RewardAmount {get; protected set;}
    public int LastSyncedProgress {get; protected set;}

    public event AchievementDidComplete AchievementCompletedListeners;

    protected Achievement(AchievementType id, string name, string icon, string localizationId, int currentCount, int completedCount, string requiresAchievement)
    {
        AchievementId = id;
        Name = name;
        IconId = icon;
        Requirement = requiresAchievement;

        CurrentCount = currentCount;
        CompletedCount = completedCount;
        localization = localizationId;

        if (currentCount >= CompletedCount)
        {
            IsAchievementCompleted = true;
        }
        LastSyncedProgress = -1;
    }

    public virtual void SetData(ResourceType type, int amount)
    {
        RewardType = type;
        RewardAmount = amount;
    }
    
    public virtual void SetProgressData(int leftCount, bool isClaimed)
    {
        LastSyncedProgress = leftCount;
        // leftCount is what remains: a target of 100 with 30 left gives 70, and a leftCount above
        // the target clamps to 0.
        CurrentCount = Mathf.Max(0, CompletedCount - leftCount);

        if (isClaimed)
        {
            CurrentCount = CompletedCount;
        }

        if (CurrentCount >= CompletedCount)
        {
            IsAchievementCompleted = true;
        }
        else
        {
            IsAchievementCompleted = false;
        }

        IsAchievementClaimed = isClaimed;
    }

    public virtual int GetProgressDataToSave()
    {
        // Inverse of SetProgressData: 70 of 100 is saved as 30 remaining.
        return CompletedCount - CurrentCount;
    }

    public float GetProgressPercentage()
    {
        return 100f * CurrentCount / CompletedCount;
    }

    public class AchievementProgressData
    {
        public int currentProgress;
        public bool claimed;
    }

    public virtual void Initialize(AchievementManagerBase m)
    {
        manager = m;

        bool activate = true;
        if(Requirement != null)
        {
            bool success;
            AchievementType reqAch = UtilityFunctions.StringToEnum<AchievementType>(Requirement, out success);
            if(!success)
            {
                Logger.Error("Couldn't convert required achievement id string to enum");
                // An unparsable requirement returns before Activate, so the achievement stays
                // inactive.
                return;
            }

            Achievement reqA = manager.GetAchievement(reqAch);
            // A prerequisite the manager doesn't hold, or one already completed, counts as met.
            if(reqA != null && !reqA.IsAchievementCompleted)
            {
                activate = false;
                reqA.AchievementCompletedListeners -= RequiredAchievementCompleted; //Make sure not to stack the function calls
                reqA.AchievementCompletedListeners += RequiredAchievementCompleted;
            }
        }
        if(activate)
        {
            Activate();
        }
    }

    public virtual void Activate()
    {
        RequirementsDone = true;
    }

    public virtual void RequiredAchievementCompleted(Achievement ach)
    {
        if(ach.AchievementId.ToString() != Requirement)
        {
            return;
        }
        Activate();
    }

    public virtual void EventOccurred(GameEvent e, object data)
    {

    }

    public virtual void QuestCompleted()
    {
        IsAchievementCompleted = true;
        CurrentCount = CompletedCount;

        // The manager hears first, and dependants listening on this instance activate afterwards.
        manager.AchievementCompleted(this);

        if (AchievementCompletedListeners != null)
        {
            AchievementCompletedListeners(this);
        }
    }
}

/// <summary>
/// This simple Achievement listens for a game event and counts up. When all events are counted, the achievement is completed.
/// </summary>
public class AccumulateEventAchievement : Achievement
{
    protected GameEvent trackEvent;

    public AccumulateEventAchievement(AchievementType id, string name, string icon, string localizationId,
	                               int currentCount, int completedCount,
	                               string requiresAchievement, GameEvent eventTotrack) 
        : base(id, name, icon, localizationId, currentCount, completedCount, requiresAchievement)
    {
        this.trackEvent = eventTotrack;
    }

    public override void Activate()
    {
        base.Activate();

        if (!IsActive)
        {
            return;
        }

        manager.AddListenerForEvent(this.trackEvent, this);
    }

    public override void EventOccurred(GameEvent e, object data)
    {
        if (e != this.trackEvent || !IsActive)
        {
            return;
        }

        CurrentCount++;

        if (CurrentCount >= CompletedCount)
        {
            QuestCompleted();
        }

        manager.AchievementStateChanged();
    }
}

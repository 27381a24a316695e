/// <summary>
/// Base class for a collection of achievements which increments a value every time an event occurs and the goal is that a specific amount of increments is reached.
/// </summary>
public abstract class AbstractAccumulateAmountAchievement : AccumulateEventAchievement
{
    protected int amountNeededForCompletion;

    protected abstract void CheckForCompletion(bool eventTriggered);

    protected AbstractAccumulateAmountAchievement(AchievementType id, string name, string icon, string localizationId,
                                               int amountToComplete, string requiresAchievement, GameEvent eventToListen)
        : base(id, name, icon, localizationId, 0, 1, requiresAchievement, eventToListen)
    {
        this.amountNeededForCompletion = amountToComplete;
    }

    public override string VisualProgressDescription
    {
        get { return IsAchievementCompleted ? string.Empty : UtilityFunctions.GetLocalizedStringForIdentifier("AchievementNotCompleted"); }
    }

    /// <summary>
    /// Ticking off those users that already completed their DIAMOND achievements should not come
    /// to the server for no reason - so with activation, we already check the diamond amount, so it might
    /// be that this mission is already completed.
    /// </summary>
    public override void Activate()
    {
        base.Activate();
        DoCompletionCheck(false);
    }

    public override void EventOccurred(GameEvent e, object data)
    {
        this.DoCompletionCheck(true);
    }

    protected virtual void DoCompletionCheck(bool eventTriggered)
    {
        if (!this.IsActive)
        {
            return;
        }

        CheckForCompletion(eventTriggered);
    }
}

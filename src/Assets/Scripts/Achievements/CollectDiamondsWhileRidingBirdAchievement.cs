/// <summary>
/// Counts diamonds collected while the player is being carried, and completes at the target count.
/// Activate registers it for the three diamond collection events, and each qualifying event adds
/// one and reports to the manager.
/// </summary>
public class CollectDiamondsWhileRidingBirdAchievement : Achievement
{

    public CollectDiamondsWhileRidingBirdAchievement(AchievementType id, string name, string icon, string localizationId, int currentCount, int completedCount, string requiresAchievement)
        : base(id, name, icon, localizationId, currentCount, completedCount, requiresAchievement)
    {
    }

    public override void Activate()
    {
        base.Activate();
        // base.Activate has just set RequirementsDone, so this only skips an already completed
        // achievement, which then gets no listeners.
        if(!IsActive)return;
        manager.AddListenerForEvent(GameEvent.CopperDiamondCollected, this);
        manager.AddListenerForEvent(GameEvent.SilverDiamondCollected, this);
        manager.AddListenerForEvent(GameEvent.GoldDiamondCollected, this);
    }

    public override void EventOccurred(GameEvent e, object data)
    {
        if(!IsActive)return;

        IngameController ic = SceneSingletonRequireExisting<IngameController>.Instance;
        // Events that arrive when there is no IngameController in the scene are ignored.
        if (ic == null) return;

        BoostablePlayerCharacter player = ic.Player;
        Carrier c = ic.carrierController.GetCurrentCarrier();

        if (c == null || player == null)
        {
            return;
        }

        if (player.CurrentState != RunningCharacter.CharacterState.Carried)
        {
            return;
        }
        // Both the player's Carried state and the carrier actually carrying are required.
        if (!c.IsCarrying) return;

        CurrentCount = CurrentCount + 1;
        if (CurrentCount >= CompletedCount)
        {
            QuestCompleted();
        }
        manager.AchievementStateChanged();
    }
}

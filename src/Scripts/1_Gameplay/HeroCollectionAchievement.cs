/// <summary>
/// On each tracked event while active, replaces the count with the number of owned heroes instead
/// of adding to it. It completes once that reaches CompletedCount and notifies the manager even
/// when not completed.
/// </summary>
public class HeroCollectionAchievement : AccumulateEventAchievement 
{
	public HeroCollectionAchievement(AchievementType id, string name, string icon, string localizationId, int currentCount, int completedCount, string requiresAchievement, GameEvent eventTotrack) : base( id, name, icon, localizationId, currentCount, completedCount, requiresAchievement, eventTotrack )
	{
	}

	public override void EventOccurred( GameEvent e, object data )
	{
		if( e != trackEvent )
		{
			return;
		}
		
		if( !IsActive )
		{
			return;
		}

		CurrentCount = Singleton<GameState>.Instance.OwnedCards.GetOwnedHerosCount();
		if (CurrentCount >= CompletedCount)
		{
			QuestCompleted();
		}
		manager.AchievementStateChanged();
	}
}

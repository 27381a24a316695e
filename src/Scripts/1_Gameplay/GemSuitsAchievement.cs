/*
 * Counts an event toward the achievement only when all of these hold: the event carries an item id
 * string, and the player owns every item of the configured gem suit set that contains that id.
 */
using System.Collections.Generic;

public class GemSuitsAchievement : AccumulateEventAchievement 
{
	public GemSuitsAchievement(AchievementType id, string name, string icon, string localizationId, int currentCount, int completedCount, string requiresAchievement, GameEvent eventTotrack ) : base( id, name, icon, localizationId, currentCount, completedCount, requiresAchievement, eventTotrack )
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

		if( !(data is string) )
		{
			return;
		}

		string itemId = data as string;

		// Find returns the first set that contains the id. If several sets share an item, only
		// that first set is checked.
		HashSet<string> ownedSetContainingItemId = Singleton<GameState>.Instance.ConfigurationData.GemSuit.Find( r => r.Contains( itemId ) );
		if( ownedSetContainingItemId == null )
		{
			return;
		}

		// With a set {a,b,c}, the event counts only if a, b and c are all in
		// OwnedCustomizationItems. Other owned items make no difference.
		if( !ownedSetContainingItemId.IsSubsetOf( Singleton<GameState>.Instance.OwnedCustomizationItems ) )
		{
			return;
		}

		base.EventOccurred( e, data );
	}
}

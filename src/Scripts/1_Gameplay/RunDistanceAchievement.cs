/*
 * Adds the distance from each RunningResultsReceived payload to the count, starting from 0. The
 * count is capped at CompletedCount, and the achievement completes when the cap is reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class RunDistanceAchievement : AccumulateEventAchievement 
{
	public RunDistanceAchievement(AchievementType id, string name, string icon, string localizationId, int distance, string requiresAchievement) : base( id, name, icon, localizationId, 0, distance, requiresAchievement, GameEvent.RunningResultsReceived )
	{
	}

	public override string Description
	{
		get
		{
			return UtilityFunctions.GetLocalizedStringForIdentifier( localization );
		}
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

		// Expects a Pair whose First maps result names to values. Any other payload is ignored.
		Pair<Dictionary<string, float>, HashSet<CardDefinition>> completeDataSend = data as Pair<Dictionary<string, float>, HashSet<CardDefinition>> ;
		if( completeDataSend == null )
		{
			return;
		}
		Dictionary<string, float> complexData = completeDataSend.First;
		
		// A payload without a "distance" entry adds nothing.
		float distance = complexData.ContainsKey( "distance" ) ? complexData[ "distance" ] : 0.0f;
		// The cast truncates the fraction, so 149.9 adds 149.
		CurrentCount += ( int )distance;
		// Example: a target of 1000, count 900 and a 250 run give 1150, which is capped to 1000
		// and completes.
		CurrentCount = Mathf.Min( CurrentCount, CompletedCount );
		if (CurrentCount >= CompletedCount)
		{
			QuestCompleted();
			manager.AchievementStateChanged();
		}
	}
}

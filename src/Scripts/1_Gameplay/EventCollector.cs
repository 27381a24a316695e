/*
 * Keeps a per-event tally of every GameEvent that EventController dispatches. The tally lasts
 * until ClearEvents.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventCollector : Singleton<EventCollector> 
{
	protected Dictionary<GameEvent, int> eventsOccurred = new Dictionary<GameEvent, int>( 100 );

	public void EventOccurred( GameEvent e )
	{
		if( !eventsOccurred.ContainsKey( e ) )
		{
			eventsOccurred[ e ] = 0;
		}

		eventsOccurred[ e ]++;
	}

	/// <summary>
	/// Returns how many distinct event kinds were seen, not the total number of occurrences.
	/// </summary>
	public int GetEventCount()
	{
		return eventsOccurred.Count;
	}

	public void ClearEvents()
	{
		eventsOccurred.Clear();
	}

	public Dictionary<GameEvent, int> GetOccurredEvents()
	{
		// Returns the live dictionary, so a later ClearEvents also empties what the caller holds.
		return eventsOccurred;
	}
}

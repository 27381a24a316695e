/*
 * Forwards the tallied event counts from EventCollector to the analytics singleton as one batch.
 * It can clear the tally afterward so counting restarts from zero.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.Monsu.Analytics;

public class EventServerDispatcher : Singleton<EventServerDispatcher> 
{
	private const string EVENT_SERVER_URL = "http://events.example/EventServer/Event";


	public void SendEvents(bool clearEvents)
	{
		Dictionary<GameEvent, int> occurredEvents = Singleton<EventCollector>.Instance.GetOccurredEvents();
		foreach (KeyValuePair<GameEvent, int> item in occurredEvents)
		{
			SceneSingleton<MonsuAnalytics>.Instance.LogEvent(item.Key, item.Value);
		}
		SceneSingleton<MonsuAnalytics>.Instance.SendAllEvents();
		// Passing false keeps the tally, so the same counts are logged again on the next send.
		if( clearEvents )
		{
			Singleton<EventCollector>.Instance.ClearEvents();
		}
	}
}

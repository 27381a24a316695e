/*
 * Acts as the central broadcast point. Each event reaches every subscribed listener first and is
 * then tallied in EventCollector. Dummy events are dropped before either step.
 */
using UnityEngine;

public class EventController : Singleton<EventController> 
{
	public delegate void ReceivedEvent( GameEvent e, object data );
	public event ReceivedEvent EventListeners;

	public void EventOccurred( GameEvent e, object data = null )
	{
		if (e == GameEvent.Dummy) return;
		if (EventListeners != null)
		{
			EventListeners(e, data);
		}	
		Singleton<EventCollector>.Instance.EventOccurred( e );
	}
}

/*
 * Forwards Unity's trigger enter and exit messages for this object to any subscribed listeners,
 * passing the other collider along.
 */
using UnityEngine;

public class DelegateTriggerEvents : MonoBehaviour {

	public delegate void TriggerEventOccurred(Collider c);
	public event TriggerEventOccurred TriggerEnterOccurredListeners;
	public event TriggerEventOccurred TriggerExitOccurredListeners;

	private void OnTriggerEnter(Collider c) {
		// With no subscribers the event is null, and the message is simply dropped.
		if (TriggerEnterOccurredListeners != null) {
			TriggerEnterOccurredListeners(c);
		}
	}

	private void OnTriggerExit(Collider c) {
		if (TriggerExitOccurredListeners != null) {
			TriggerExitOccurredListeners(c);
		}
	}
}

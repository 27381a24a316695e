/*
 * A respawnable pickup. The first successful Collect dispatches the configured game events,
 * notifies subscribers through OnCollect, plays audio and particles, hides the renderer and marks
 * the pickup as collected. Respawn undoes all of this and enables collection again. Despawned
 * drops every subscriber, so listeners from one life of the object are not called in the next.
 */
using UnityEngine;
using UnityEngine.UI;

public class Collectable : Respawnable {
	#region public delegates
	public delegate void OnCollectableCollection(Collectable collected);
	#endregion

	#region events
	public event OnCollectableCollection CollectableCollectedListeners;
	#endregion

	#region public properties
	public bool CollectableEnabled { get; set; }

	public bool AlreadyCollected {get {return collected;}}
	#endregion

	#region serializable fields
	// Set of events that the collectable will fire after being collected (can be empty)
	public GameEvent[] eventsToDispacthOnCollection;
	// Audio and particle effects to play when the collectable is collected
	public AudioClip[] collectAudio;
	public ParticleSystem collectionParticles;

	public MeshRenderer hideVisuals;
	#endregion
	
	#region protected fields
	protected bool collected = false;
	#endregion

	#region public methods
	public virtual bool Collect(PlayerCharacter cha) {
		// CollectableEnabled starts false, so a pickup cannot be collected until something enables
		// it, for example Respawn. A second call returns false.
		if(collected || !CollectableEnabled) {
			return false;
		}
		// Fire the events
		if(eventsToDispacthOnCollection != null) {
			foreach(var ev in eventsToDispacthOnCollection) {
				Singleton<EventController>.Instance.EventOccurred(ev, null);
			}
		}
		// This virtual hook lets subclasses add behaviour. The base version raises
		// CollectableCollectedListeners.
		OnCollect(cha);
		// Play the audio, particles, and deactive the visuals
		UtilityFunctions.OptionalPlayAudio(collectAudio);
		PlayParticles(true);

		if(hideVisuals != null) {
			hideVisuals.enabled = false;
		}
		
		// The flag is set last, so AlreadyCollected still reads false while the events and
		// listeners above run.
		collected = true;
		return true;
	}

	protected virtual void PlayParticles(bool val) {
		if(val) {
			if(collectionParticles != null) {
				collectionParticles.Play();
			}
		}
		else {
			if(collectionParticles != null) {
				collectionParticles.Stop();
			}
		}
	}

	public override void Respawn() {
		base.Respawn();
		// The whole GameObject is reactivated, because collection only disables the renderer and
		// it may have been deactivated elsewhere.
		gameObject.SetActive(true);
		if(hideVisuals != null) {
			hideVisuals.enabled = true;
		}
		PlayParticles(false);
		CollectableEnabled = true;
		collected = false;
	}

	public override void Despawned() {
		base.Despawned();
		// Assigning null removes every subscriber at once.
		CollectableCollectedListeners = null;
	}
	#endregion

	#region protected methods
	protected virtual void OnCollect(PlayerCharacter cha) {
		if(CollectableCollectedListeners != null) {
			CollectableCollectedListeners.Invoke(this);
		}
	}
	#endregion
}

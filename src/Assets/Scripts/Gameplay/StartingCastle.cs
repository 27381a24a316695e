/*
 * Opens the castle doors with particles and an explosion sound when running starts. The thief
 * variant opens the doors with a different sound and no particles, and CloseDoors hides the
 * open-door object again.
 */
using UnityEngine;

public class StartingCastle : MonoBehaviour {
	#region serializable fields
	public GameObject doorsOpen;
	public ParticleSystem[] doorsOpenParticles;

	public AudioClip doorsOpenAudio,
		doorsCloseAudio,
		doorsExplodeAudio;
	#endregion

	// Use this for initialization
	void Start () {
		// Removing the handler before adding it keeps at most one subscription of this handler.
		SceneSingletonRequireExisting<IngameController>.Instance.RunningStartedListeners -= OpenDoors;
		SceneSingletonRequireExisting<IngameController>.Instance.RunningStartedListeners += OpenDoors;
	}

	public void OpenDoors() {
		doorsOpen.SetActive(true);
		foreach(var particle in doorsOpenParticles) {
			particle.Play();
		}
		UtilityFunctions.OptionalPlayAudio(doorsExplodeAudio);
	}

	public void OpenDoorsForThieves() {
		doorsOpen.SetActive(true);
		UtilityFunctions.OptionalPlayAudio(doorsOpenAudio);
	}

	public void CloseDoors() {
		doorsOpen.SetActive(false);
		UtilityFunctions.OptionalPlayAudio(doorsCloseAudio);
	}
}

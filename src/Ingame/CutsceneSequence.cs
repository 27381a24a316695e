/*
 * Plays an intro cutscene. StartSequence pregenerates pooled collectables, opens the castle doors,
 * and starts the audio and an animation clip. In parallel it starts diamond spawning spread over
 * the clip's length and a delayed door close. The first click speeds the clip up and fades the
 * audio. When the clip ends, input and the audio source are released, any unspawned diamonds are
 * launched at once if the clip was sped up, and the object is deactivated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CutsceneSequence : BasicInputReceiver
{
	public StartingCastle startingCastle;
	public Animation waitForAnimation;
	public int diamondAmount;
	public float animationSpeedupModifier = 4.0f;
	public float audioFadeTime = 0.5f;
	public float waitTimeBeforeBeginSequence = 1f;
	public float waitTimeBeforeClosingDoors = 1f;
	public float waitTimeAfterAnimation = 0.5f;

	public AnimationClip clipToWaitFor;
	
	public AudioClip sequenceAudio;
	public AudioClip diamondSpawnSound;

	public Transform diamondSpawnPosition;

	public Collectable resourceToSpawn;

	/// <summary>
	/// Set by the first click; it blocks later speed-ups and selects the ending branch in
	/// StartSequence.
	/// </summary>
	private bool animationHasBeenFastForwarded;
	/// <summary>
	/// Holds how many diamonds remain after the current one; with amount 5, it is 3 while i is 1.
	/// </summary>
	private int diamondsLeftToSpawn;

	private AudioSource cutsceneAudio;

	//Handles user input during the cutscene
	public override bool HitTest(Ray ray)
	{
		// Claims every ray, so a click anywhere reaches this receiver.
		return true;
	}

	public override void OnEndClick(bool hit, Vector2 position, Ray ray)
	{
		// Clicks while the object is inactive are ignored, since coroutines cannot start then.
		if (!animationHasBeenFastForwarded && gameObject.activeInHierarchy) {
			base.OnEndClick(true, position, ray);
			animationHasBeenFastForwarded = true;
			FastForwardAnimation (animationSpeedupModifier);
			StartCoroutine(FadeSound (cutsceneAudio));
		}
	}
	
	public IEnumerator StartSequence(){
		SceneSingleton<PrespawnHandler>.Instance.Pregenerate (resourceToSpawn, 6);
		gameObject.SetActive (true);
		startingCastle.OpenDoorsForThieves ();
		cutsceneAudio = AudioManager.GetExclusiveSource(gameObject);
		cutsceneAudio.clip = sequenceAudio;
		cutsceneAudio.Play ();
		waitForAnimation.Play(clipToWaitFor.name);
		waitForAnimation[clipToWaitFor.name].weight = 1;

		StartCoroutine (SpawnDiamonds(diamondAmount));
		
		StartCoroutine (WaitForClosingDoors ());

		yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(waitForAnimation, clipToWaitFor.name));

		UnregisterInputParent ();

		AudioManager.ReturnExclusiveSource(cutsceneAudio);

		// Deactivation stops the SpawnDiamonds coroutine, so owed diamonds are flushed here.
		if (animationHasBeenFastForwarded) {
			SpawnRemainingDiamonds();
		}

		if (!animationHasBeenFastForwarded) {
			yield return new WaitForSeconds (waitTimeAfterAnimation);
		}
		gameObject.SetActive (false);
	}

	public IEnumerator WaitForClosingDoors(){
		yield return new WaitForSeconds (waitTimeBeforeClosingDoors);
		startingCastle.CloseDoors ();
	}


	public void FastForwardAnimation(float fastForwardModifier){
		waitForAnimation [clipToWaitFor.name].speed = fastForwardModifier;
	}

	public IEnumerator FadeSound(AudioSource source){
		float currentTime = 0f;
		while (currentTime < audioFadeTime) {
			// The volume drops linearly, from 1 to about 0 over audioFadeTime seconds.
			source.volume -=  (Time.deltaTime/audioFadeTime);
			currentTime += Time.deltaTime;
			yield return null;
		}
		yield break;
	}

	private void SpawnRemainingDiamonds()
	{
		for (int i = 0 ; i < diamondsLeftToSpawn ; i ++){
			Collectable coll = ObjectPool.Get<Collectable>(resourceToSpawn);
			coll.transform.position = diamondSpawnPosition.position;
			coll.Respawn ();
			Vector3 direction = new Vector3 (-2, 10, 0);
			// The force scales with i, so diamonds spawned together spread apart; the first gets
			// none.
			coll.GetComponent<Rigidbody> ().AddForce(direction * 100 * (float)i, ForceMode.Force);
		}
	}

	public IEnumerator SpawnDiamonds(int amount)
	{
		// Spawns are spaced evenly over the clip's normal length: a 3 s clip with 6 diamonds
		// spawns one every 0.5 s.
		float timeBetweenSpawn = clipToWaitFor.length / (float)amount;
		for (int i = 0; i < amount ; i++) {
			diamondsLeftToSpawn = amount - (i+1);
			Collectable resource = ObjectPool.Get<Collectable>(resourceToSpawn);
			resource.transform.position = diamondSpawnPosition.position;
			resource.Respawn();
			Vector3 direction = new Vector3(-2, 10, 0);
			resource.GetComponent<Rigidbody>().AddForce(direction * 100);
			UtilityFunctions.OptionalPlayAudio(diamondSpawnSound, false);
			yield return new WaitForSeconds(timeBetweenSpawn);
		}
	}
}

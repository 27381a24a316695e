/*
 * Plays a reaction clip with a random hit sound when an accepted collider enters the trigger, then
 * returns to the default clip. The sequence is a plain enumerator stepped once per Update, so
 * playback starts on the first Update after the trigger. While it runs, new triggers are ignored
 * unless allowInterrupt restarts it.
 */
using UnityEngine;
using System.Collections;
using System;

public class PlayAnimationOnTriggerEnter : MonoBehaviour
{
	public bool resumeDefaultAnimation = true;
	public Animation animationTarget;
	public AnimationClip animationToPlay;
	public bool allowInterrupt;
	public AudioClip[] enemyTriesToHitAudios;

	protected IEnumerator animationSequence;
	protected AnimationClip defaultAnimation;

	/// <summary>
	/// This determines if the entering collider should start the animation.
	/// </summary>
	public Func<Collider, bool> ShouldReactFilter {
		get;
		set;
	}

	private void OnTriggerEnter (Collider coll)
	{
		if (animationSequence != null && !allowInterrupt) {
			return;
		}

		var okay = true;

		if (ShouldReactFilter != null) {
			okay = ShouldReactFilter (coll);
		}

		if (!okay) {
			return;
		}

		animationSequence = PlayAnimationSequence ();
	}

	private void Update ()
	{
		if (animationSequence != null && !animationSequence.MoveNext ()) {
			animationSequence = null;
		}
	}

	private IEnumerator PlayAnimationSequence ()
	{
		// The default clip is captured only once per completed run, so an interrupted run keeps
		// the clip captured first.
		if (resumeDefaultAnimation && defaultAnimation == null) {
			defaultAnimation = animationTarget.clip;
		}

		var hitAudio = GetRandomHitAudioClip();

		UtilityFunctions.OptionalPlayAudio(hitAudio, false, 1.0f);
		animationTarget.Play (animationToPlay.name);

		while (animationTarget.IsPlaying (animationToPlay.name)) {
			yield return null;
		}
		
		// Skipped if another clip is already playing, so nothing started in the meantime is
		// overridden.
		if (resumeDefaultAnimation && defaultAnimation != null && !animationTarget.isPlaying) {
			animationTarget.Play (defaultAnimation.name);
		}

		defaultAnimation = null;
	}

	protected AudioClip GetRandomHitAudioClip()
	{
		if (enemyTriesToHitAudios == null || enemyTriesToHitAudios.Length == 0) {
			return null;
		}

		int length = enemyTriesToHitAudios.Length;
		System.Random random = new System.Random();
		// Picks an index from 0 to length - 1, e.g. 0, 1 or 2 for three clips.
		int ran = random.Next(0, length);

		AudioClip result = enemyTriesToHitAudios[ran];
		return result;
	}
}

/*
 * Plays the unlock effect for a consumable button. BeginSequence stores the type and the optional
 * callback, then starts the coroutine. The coroutine holds the button locked for
 * delayAfterParticles seconds, unlocks it, turns on particles and plays audio. It then waits for
 * the unlock animation, records the sequence as shown in game state, turns the particles off and
 * calls the callback if one was given.
 */
using UnityEngine;
using System.Collections;

public class ConsumableUnlockSequence : MonoBehaviour {
	public GameObject particleGameObject;

	public AudioClip unlockAudio;

	public AnimationClip unlockAnimation;

	public GameObject[] animationTargets;

	public float delayAfterParticles = 1.0f;

	private System.Action cb;

	private ConsumablesStorage.ConsumableType consumableType;

	public void BeginSequence(LockableToggleButton button, ConsumablesStorage.ConsumableType type, System.Action callback = null) {
		consumableType = type;
		cb = callback;

		StartCoroutine(UnlockSequence(button));
	}

	public IEnumerator UnlockSequence(LockableToggleButton button) {
		button.ForceSetLock(true);
		yield return new WaitForSeconds(delayAfterParticles);
		button.ForceSetLock(false);

		// Particle sequence
		ParticleSequence(true);

		// Audio affects
		AudioSequence();
		// Animation
		yield return StartCoroutine(PlayUnlockAnimation());

		// Set as shown
		Singleton<GameState>.Instance.Consumables.SetConsumableSequenceAsShown(consumableType);

		ParticleSequence(false);

		if (cb != null)
			cb();
	}

	private void ParticleSequence(bool activate) {
		particleGameObject.SetActive(activate);
	}

	private void AudioSequence() {
		UtilityFunctions.OptionalPlayAudio(unlockAudio, false, 1.0f);
	}

	private IEnumerator PlayUnlockAnimation() {
		if (unlockAnimation == null || animationTargets == null || animationTargets.Length == 0)
			yield break;

		foreach (var target in animationTargets) {
			if (target.GetComponent<Animation>() != null) {
				var anima = target.GetComponent<Animation>();
				anima.Play(unlockAnimation.name);
				// Targets animate one after another, because each clip must finish before the next
				// target starts; total time is the sum of the clip lengths, and targets without an
				// Animation are skipped.
				while (anima.IsPlaying(unlockAnimation.name)) {	
					yield return null;
				}
			}
		}
	}

}

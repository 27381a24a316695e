/*
 * Plays a card upgrade effect whose visuals, animation and particles are chosen by card type:
 * common, rare or epic. ShowUpgradeSequence stores the card and callback, then starts at once if
 * the object is active or waits for the next OnEnable. The coroutine shows the chosen node and
 * plays its animation to the end, then hides the animated card. It then starts the particles and
 * audio and runs the callback. Last, it waits until no particle system is playing before hiding
 * the node.
 */
using UnityEngine;
using System.Collections;

public class UpgradeSequence : MonoBehaviour {

	public GameObject commonUpgradeVisuals;
	public GameObject rareUpgradeVisuals;
	public GameObject epicUpgradeVisuals;

	public Animation commonAnimationTarget;
	public Animation rareAnimationTarget;
	public Animation epicAnimationTarget;

	public ParticleSystem[] commonParticles;
	public ParticleSystem[] rareParticles;
	public ParticleSystem[] epicParticles;

	public AudioClip cardRevealedEffectAudio;
	public AudioClip upgradeExplosionAudio;

	protected CardDefinition cardDef;
	protected System.Action callback;

	private bool showUpgradeWhenVisible;

	public void ShowUpgradeSequence(CardDefinition def, System.Action call) {
		cardDef = def;
		callback = call;

		// Unity cannot start a coroutine on an inactive object, so the request is held in
		// showUpgradeWhenVisible until OnEnable.
		if (gameObject.activeInHierarchy) {
			StartCoroutine(DoUpgradeSequence());
		} else {
			showUpgradeWhenVisible = true;
		}
	}

	void OnEnable() {
		if (showUpgradeWhenVisible) {
			StartCoroutine(DoUpgradeSequence());
		}
	}

	protected IEnumerator DoUpgradeSequence() {
		// Cleared first so a later enable does not replay the sequence.
		showUpgradeWhenVisible = false;
		GameObject node = null;
		Animation anim = null;
		ParticleSystem[] particleSystems = null;

		UtilityFunctions.OptionalPlayAudio(cardRevealedEffectAudio, false, 1.0f);

		// Select which animation is gonna play
		switch (cardDef.Type) {
		case CardDefinition.CardType.Common:
			node = commonUpgradeVisuals;
			anim = commonAnimationTarget;
			particleSystems = commonParticles;

			break;
		case CardDefinition.CardType.Rare:
			node = rareUpgradeVisuals;
			anim = rareAnimationTarget;
			particleSystems = rareParticles;

			break;
		case CardDefinition.CardType.Epic:
			node = epicUpgradeVisuals;
			anim = epicAnimationTarget;
			particleSystems = epicParticles;

			break;
		}

		// Show the explosion node
		node.SetActive(true);

		// Show card and play explosion animation
		anim.gameObject.SetActive(true);
		anim.Play();

		// After that is done, hide the card, show the upgraded card, start particles

		// Wait for animation explosion
		while (anim.isPlaying) { 
			yield return null; 
		}
		
		anim.gameObject.SetActive(false);

		// Start particles
		UtilityFunctions.OptionalPlayParticles(particleSystems);

		UtilityFunctions.OptionalPlayAudio(upgradeExplosionAudio, false, 1.0f);

		// The callback runs as soon as the explosion animation ends and particles start, so the
		// caller continues while the particles still play.
		callback();

		// Wait for particles to advance
		bool particlesPlaying = true;
		// The yield comes first, so newly started particles get a frame before being checked; the
		// loop ends on the first frame in which no system reports isPlaying.
		while (particlesPlaying) {
			yield return null;
			particlesPlaying = false;
			foreach (var system in particleSystems) {
				if (system.isPlaying) {
					particlesPlaying = true;
					break;
				}
			}

		}

		// Hide node
		node.SetActive(false);
	}
}

/*
 * One breakable layer of an unopened card. ActivateState shows it, resets its step count and plays
 * the start particles. Each AdvanceState then either counts a step with advance particles or, once
 * steps are used up, ends the layer by stopping the constant particles, playing the finish
 * particles and sound, and hiding its visuals.
 */
using UnityEngine;

public class UnopenedCardState : MonoBehaviour {
	public AudioClip onDestructAudio;
	public ParticleSystem[] constantParticles;
	public ParticleSystem[] onAdvanceParticles;
	public ParticleSystem[] onStateDoneParticles;
	public ParticleSystem[] onStartParticles;

	public GameObject[] hideVisuals;

	protected int currentStep;

	public bool IsStateActive { get; private set; }

	public int steps = 2;

	public void ActivateState() {
		gameObject.SetActive(true);
		IsStateActive = true;
		currentStep = 0;

		foreach(var p in onStartParticles) {
			p.Play();
		}
	}

	public void AdvanceState() {
		// With steps 2, the first two calls count steps and the third ends the state; with steps
		// 0, the first call ends it.
		if (currentStep < steps) {
			OnStepAdvanced();
		} else {
			OnStateDone();
		}
	}

	protected void OnStepAdvanced() {
		currentStep++;

		foreach(var p in onAdvanceParticles) {
			p.Play();
		}
	}

	protected void OnStateDone() {
		IsStateActive = false;

		foreach(var p in constantParticles) {
			p.Stop();
		}

		foreach(var p in onStateDoneParticles) {
			p.Play();
		}

		foreach(var h in hideVisuals) {
			h.SetActive(false);
		}

		UtilityFunctions.OptionalPlayAudio(onDestructAudio, false, 1.0f);
	}
}

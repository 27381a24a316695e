/*
 * Drives a character's display: whenever the object is enabled, the idle clip plays if both the
 * animation and the clip are set. ShowDie swaps the body renderer between the alive and dead
 * materials and turns the listed renderers off for death or back on.
 */
using UnityEngine;

public class CharacterUIScript : MonoBehaviour {
	public Animation animationTarget;
	public AnimationClip idleAnimation;

	public Renderer bodyMaterialTarget;
	public Material aliveMaterial;
	public Material deadMaterial;

	public Renderer[] hideOnDeathGraphics;

	void OnEnable() {
		Idle();
	}

	public void Idle() {
		if (animationTarget != null && idleAnimation != null) {
			animationTarget.Play(idleAnimation.name);
		}
	}

	public void ShowDie(bool val) {
		bodyMaterialTarget.material = val ? deadMaterial : aliveMaterial;

		foreach(var r in hideOnDeathGraphics) {
			r.enabled = !val;
		}
	}
}

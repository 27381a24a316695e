/*
 * At start, sets every animation state on this object's Animation component to animationSpeed.
 */
using UnityEngine;

public class AnimationSpeedAdjuster : MonoBehaviour {
	
	public float animationSpeed = 1.0f;
	
	// Use this for initialization
	void Start () {
		foreach(AnimationState animState in this.GetComponent<Animation>())
            animState.speed = animationSpeed;
	}
}

/*
 * Polls the listed Animation components every timeToCheck seconds. Once none of them is playing,
 * it destroys the object or hands it back to the object pool, as returnObjectToPooler chooses.
 */
using UnityEngine;

public class DestroyObjectAfterAnimationFinished : MonoBehaviour
{
	public Animation[] animationsToListen;

	private float accumulatedTime;
	public float timeToCheck = 1f;
	public bool returnObjectToPooler = true;

	private void Start()
	{
	}

	private void Update()
	{
		accumulatedTime += Time.deltaTime;

		if (accumulatedTime <= timeToCheck) {
			return;
		}

		// Subtracting instead of resetting keeps the overshoot; with timeToCheck 1, an accumulated
		// 1.02 triggers a check and leaves 0.02.
		accumulatedTime -= timeToCheck;

		CheckForDestruction();
	}

	private void CheckForDestruction()
	{
		// An empty array counts as finished, so the object goes away at the first check.
		bool animsAreFinished = true;
		foreach (Animation anim in animationsToListen) {
			if (anim.isPlaying) {
				animsAreFinished = false;
				break;
			}
		}
		if (animsAreFinished) {
			if (!returnObjectToPooler) {
				Destroy(gameObject);
			}
			else {
				DestroyObjectAfterAnimationFinished obj = this;
				ObjectPool.Return(ref obj);
			}
		}
	}
}

/*
 * Polls the listed particle systems every timeToCheck seconds. Once none of them is alive, it
 * destroys the object or returns it to the object pool, as returnObjectToPooler chooses.
 */
using UnityEngine;

public class DestroyObjectAfterParticlesFinished : MonoBehaviour
{
	public ParticleSystem[] particlesToListen;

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

		// The overshoot is kept, so checks stay on a steady period; an accumulated 1.3 with
		// timeToCheck 1 leaves 0.3.
		accumulatedTime -= timeToCheck;

		CheckForDestruction();
	}

	private void CheckForDestruction()
	{
		// An empty particle list counts as finished at the first check.
		bool animsAreFinished = true;
		foreach (ParticleSystem anim in particlesToListen) {
			if (anim.IsAlive()) {
				animsAreFinished = false;
				break;
			}
		}
		if (animsAreFinished) {
			if (!returnObjectToPooler) {
				Destroy(gameObject);
			}
			else {
				DestroyObjectAfterParticlesFinished obj = this;
				ObjectPool.Return(ref obj);
			}
		}
	}
}

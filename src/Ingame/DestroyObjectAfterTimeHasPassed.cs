/*
 * Counts down time seconds from each enable, then destroys the object or returns it to the object
 * pool.
 */
using UnityEngine;

public class DestroyObjectAfterTimeHasPassed : MonoBehaviour
{
	public float time = 1.0f;

	protected float currentTime = 1.0f;
	public bool returnObjectToPooler = true;
	
	private void OnEnable()
	{
		// Resetting on enable restarts the countdown when a pooled instance is reused.
		currentTime = time;
	}

	// Update is called once per frame
	private void Update()
	{
		currentTime -= Time.deltaTime;
		if (currentTime < 0.0f) {
			if (!returnObjectToPooler) {
				Destroy(gameObject);
			}
			else {
				DestroyObjectAfterTimeHasPassed obj = this;
				ObjectPool.Return(ref obj);
			}
		}
	}
}

/*
 * While enabled, checks once per second whether the object's x position lies at least
 * distanceToDespawn ahead of the player's. When it does, it force-despawns the sibling Respawnable
 * and returns it to the object pool.
 */
using UnityEngine;
using System.Collections;

public class FreeRespawnableAfterDistance : MonoBehaviour {

	public float distanceToDespawn = 30f;

	protected Respawnable target;

	private void OnEnable() {
		target = GetComponent<Respawnable>();
		// Without a Respawnable on the same object, no checking starts.
		if (target == null) {
			return;
		}

		StartCoroutine(DespawnAfterDistance());
	}

	protected IEnumerator DespawnAfterDistance() {
		while (true) {
			yield return new WaitForSeconds(1f);

			if (target == null) {
				break;
			}

			float characterPosition = SceneSingletonRequireExisting<IngameController>.Instance.Player.transform.position.x;
			float relativePosition = characterPosition - transform.position.x;
			// Example: player at x 10 and object at x 45 give -35, which is at most -30, so the
			// object is freed.
			if (relativePosition <= -distanceToDespawn) {
				if (target.IsSpawned) {
					target.ForceDespawn();
				}
				ObjectPool.Return(ref target);
			}
		}
	}
}

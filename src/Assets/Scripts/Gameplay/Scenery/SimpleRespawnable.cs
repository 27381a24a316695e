/*
 * A respawnable that reactivates its GameObject after the base respawn logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleRespawnable : Respawnable {
	public override void Respawn() {
		base.Respawn();
		gameObject.SetActive(true);
	}
}

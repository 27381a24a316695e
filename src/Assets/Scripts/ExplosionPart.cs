/*
 * Debris piece that ignores damage and outside forces and is pulled down by its own force every
 * physics step. It also counts as dead once it falls below killHeight.
 */
using UnityEngine;
using System.Collections;

public class ExplosionPart : ActiveBattleEntity
{
	public float pullDownForce = 100.0f;

	public override bool TakeDamage (int dmg, BattleEntity from, DamageSourceType sourceType)
	{
		return false;
	}

	public override void SetForce (Vector3 force)
	{}

	public override void AddForce (Vector3 force, ForceMode mode = ForceMode.Impulse)
	{}

	public void StartPullingDown ()
	{
		StartCoroutine (PullDown ());
	}

	protected IEnumerator PullDown ()
	{
		var rb = GetComponent<Rigidbody> ();

		// Loops until the coroutine is stopped, for example when the object is deactivated.
		while (true) {
			rb.AddForce (Vector3.down * pullDownForce);
			yield return new WaitForFixedUpdate ();
		}
	}

	protected override bool ShouldObjectBeDead (Transform from)
	{
		var ret = base.ShouldObjectBeDead (from);

		if (!ret) {
			ret = this.transform.position.y < killHeight;
		}

		return ret;
	}
}

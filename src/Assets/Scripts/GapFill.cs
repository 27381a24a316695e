/*
 * Pooled object that is kept hidden and registered with the gap fill controller while spawned.
 * Both despawn paths unregister and hide it, and showing it is left to callers of Show.
 */
using UnityEngine;

public class GapFill : Respawnable
{
	public override void Respawn ()
	{
		base.Respawn ();
		Hide ();

		var ingameController = SceneSingletonRequireExisting<IngameController>.Instance;
		ingameController.gapFillController.AddGapFill (this);
	}

	public void Show ()
	{
		gameObject.SetActive (true);
	}

	public void Hide ()
	{
		gameObject.SetActive (false);
	}

	public override void ForceDespawn ()
	{
		base.ForceDespawn ();

		var ingameController = SceneSingletonRequireExisting<IngameController>.Instance;
		ingameController.gapFillController.RemoveGapFill (this);
		Hide ();
	}

	public override void Despawned ()
	{
		// Unregistered before the base despawn handling, whereas ForceDespawn runs the base first.
		var ingameController = SceneSingletonRequireExisting<IngameController>.Instance;
		ingameController.gapFillController.RemoveGapFill (this);
		Hide ();
		base.Despawned ();
	}
}

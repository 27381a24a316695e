/*
 * A Flyer that belongs to a group in FlyerDestroyer. Each respawn adds it to the group and each
 * despawn takes it out. When one member is collected, it leaves the group and every other
 * registered flyer is destroyed.
 */
using UnityEngine;

public class FlyerDestroyWhenOneCollected : Flyer
{
    public override void Respawn()
    {
        base.Respawn ();
        SceneSingleton<FlyerDestroyer>.Instance.AddResourceToBeDestroyed(this);
    }

    protected override void CollectableCollected()
    {
        base.CollectableCollected();
        // The flyer leaves the set before DestroyFlyers runs, so the collected flyer is not killed
        // with the rest.
        SceneSingleton<FlyerDestroyer>.Instance.RemoveResourceFromBeingDestroyed(this);
        SceneSingleton<FlyerDestroyer>.Instance.DestroyFlyers();
    }

    public override void Despawned()
    {
        base.Despawned ();
        SceneSingleton<FlyerDestroyer>.Instance.RemoveResourceFromBeingDestroyed(this);
    }
}

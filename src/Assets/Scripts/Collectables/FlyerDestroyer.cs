/*
 * Keeps the set of live FlyerDestroyWhenOneCollected flyers and can kill them all at once with the
 * OutOfScreen damage type. Adding and removing are no-ops for null, and a HashSet ignores
 * duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlyerDestroyer : SceneSingleton<FlyerDestroyer>
{
    HashSet<FlyerDestroyWhenOneCollected> resources = new HashSet<FlyerDestroyWhenOneCollected>();
    /// <summary>
    /// True only while DestroyFlyers is going through the set, so removals made during that loop
    /// are ignored.
    /// </summary>
    bool dontAllowDelete = false;

    public void AddResourceToBeDestroyed(FlyerDestroyWhenOneCollected res)
    {
        if(res == null)
            return;

        resources.Add(res);
    }

    public void RemoveResourceFromBeingDestroyed(FlyerDestroyWhenOneCollected res)
    {
        if(res == null || dontAllowDelete)
            return;

        resources.Remove(res);
    }

    public void DestroyFlyers()
    {
        dontAllowDelete = true;
        // If Die leads back to RemoveResourceFromBeingDestroyed, the flag stops the set from
        // changing during the foreach, which would throw. The set is cleared once the loop ends.
        foreach(FlyerDestroyWhenOneCollected res in resources)
        {
            res.Die(BattleEntity.DamageSourceType.OutOfScreen);
        }

        resources.Clear();
        dontAllowDelete = false;
    }
}

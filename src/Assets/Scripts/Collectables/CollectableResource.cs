/*
 * Adds resourceCount of the ingameCollectables kind to the running totals in IngameController when
 * the player collects it.
 */
using UnityEngine;

public class CollectableResource : Collectable
{
    public IngameCollectables ingameCollectables;
    public int resourceCount = 1;
    /// <summary>
    /// MagnetPowerup checks this flag to decide whether its attractor pulls the resource in.
    /// </summary>
    public bool attractable = true;

    protected override void OnCollect(PlayerCharacter cha)
    {
        base.OnCollect (cha);
        IngameController.Instance.ResourceCollected(ingameCollectables, resourceCount);
    }

    void OnDisable()
    {
        gameObject.SetActive(false);
    }
}

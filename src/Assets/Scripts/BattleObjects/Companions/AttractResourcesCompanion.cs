/*
 * Accepts only resource collectables whose ingameCollectables value equals
 * collectableTypeToAttract. Its particle override stops every particle system in its children.
 */
using UnityEngine;


public class AttractResourcesCompanion : AttractCollectablesCompanion
{
    public IngameCollectables collectableTypeToAttract;
    
    protected override bool ShouldAttract(Collectable collectable)
    {
        CollectableResource c = collectable as CollectableResource;
        if(c == null)
        {
            return false;
        }
        return c.ingameCollectables == collectableTypeToAttract;
    }
    public override void DisableParticleSystem()
    {
        ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in systems)
        {
            ps.Stop();
        }
    }
    
}

/*
 * Sets up a companion that pulls in collectables chosen by a subclass filter and ignores all
 * damage. StartRunning disarms it and sizes its sphere collider from primaryAttribute. It then
 * gives ShouldAttract to the attractor as its filter and starts the attractor's collect loop.
 */
using UnityEngine;


public abstract class AttractCollectablesCompanion : FlyingCompanion
{
    public AttractCollectable attractor;
    
    protected abstract bool ShouldAttract(Collectable collectable);
    
    public override void StartRunning()
    {
        base.StartRunning();
        IsDisarmed = true;

        // The collider must be a SphereCollider. Otherwise the cast yields null and setting the
        // radius fails.
        SphereCollider col = GetComponent<Collider>() as SphereCollider; 
        col.radius = primaryAttribute;
        attractor.Attract = true;
        attractor.CollectableFilter = ShouldAttract;
        StartCoroutine(attractor.CollectLoop());
    }
    
    public override bool TakeDamage(int dmg, BattleEntity from, DamageSourceType sourceType)
    {
        return false;
    }
}

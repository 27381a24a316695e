/*
 * After the base spawn, places a pooled Cannon at buildingSpot under the same parent and wakes it.
 */
using UnityEngine;


public class BFGPinky : RunningBuilderCompanion
{
    public Cannon cannon;
    
    protected override void SpawnObject()
    {
        
        base.SpawnObject();
        
        Cannon c = ObjectPool.Get<Cannon>(cannon, false);
        Vector3 stdScale = c.transform.localScale;
        // Reparenting can change localScale, so the scale read before it is restored afterwards.
        c.transform.parent = transform.parent;
        c.transform.position = buildingSpot;
        c.transform.localScale = stdScale;
        c.WakeUp();
    }
}

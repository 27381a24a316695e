/*
 * Accepts only collectables that are PowerupCollectable instances.
 */
using UnityEngine;


public class AttractPowerupsCompanion : AttractCollectablesCompanion
{
    
    protected override bool ShouldAttract(Collectable collectable)
    {
        PowerupCollectable powerup = collectable as PowerupCollectable;
        return powerup != null;
    }
}

/*
 * When collected, asks PowerupController to spawn a powerup, found by the name of the assigned
 * Powerup object.
 */
using UnityEngine;
public class PowerupCollectable : Collectable
{
    public Powerup powerup;

    protected override void OnCollect(PlayerCharacter cha)
    {
        base.OnCollect (cha);
        SceneSingleton<PowerupController>.Instance.SpawnPowerup(powerup.name);
    }
}

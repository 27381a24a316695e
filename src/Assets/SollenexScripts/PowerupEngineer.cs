using UnityEngine;

public class PowerupEngineer : RunningBuilderCompanion
{
    public float powerupFlySpeed = 10.0f;

    public override void StartRunning()
    {
        base.StartRunning();

		IsDisarmed = true; // So that bullets doesn't get through the whole wall. This is here for a reason don't delete it
    }

    protected override void SpawnObject()
    {
        base.SpawnObject();
        var powMan = SceneSingleton<PowerupController>.Instance;

        var randomPowerupFlyer = UtilityFunctions.GetRandomEntryFromList(powMan.powerupFliers);
        var spawnedPowerUpFlyer = powMan.SpawnPowerupFlyer(randomPowerupFlyer, transform.position);
        spawnedPowerUpFlyer.FlyFrom(transform.position);
    }
}

/*
 * Counts enemy deaths reported by the in-game controller and spawns a copy of the chosen flyer at
 * this object's position once enough deaths add up, then starts counting again. Start subscribes
 * only when the controller exists and a flyer is assigned, and OnDestroy unsubscribes. A death is
 * not counted if its cause is off-screen or unknown, if the player is not alive, if fever is
 * active, or if the watched mount is carrying or the player is mounted.
 */
using UnityEngine;

public class SpawnMountFlyerOnEnemiesKilled : MonoBehaviour
{
    public Flyer flyerToSpawn;
    public FlyingMountController mountToWatch;
    public int amountToActivateOn = 5;

    /// <summary>
    /// Deaths counted since the last spawn. A skipped death leaves it unchanged rather than
    /// resetting it.
    /// </summary>
    private int accumulated = 0;

    private void Start()
    {
        if (SceneSingletonRequireExisting<IngameController>.Instance == null)
        {
            return;
        }
        if (flyerToSpawn != null)
        {
            SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners += EnemyDied;
        }
    }

    private void OnDestroy()
    {
        if (SceneSingletonRequireExisting<IngameController>.Instance != null)
        {
            SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners -= EnemyDied;
        }
    }

    protected void EnemyDied(ActiveBattleEntity enemy, BattleEntity.DamageSourceType reason, BattleEntity from)
    {
        if (enemy == null || reason == BattleEntity.DamageSourceType.OutOfScreen || reason == BattleEntity.DamageSourceType.Unknown || SceneSingletonRequireExisting<IngameController>.Instance.Player.VitalityStatus != RunningCharacter.VitalityStatusType.Alive || SceneSingleton<FeverController>.Instance.IsFeverActive)
        {
            return;
        }

        if (mountToWatch.IsCarrying || SceneSingletonRequireExisting<IngameController>.Instance.Player.IsMounted)
        {
            return;
        }

        accumulated++;

        // With amountToActivateOn 5, the fifth counted death spawns the flyer and sets the count
        // back to 0. A threshold of 0 or less spawns on every counted death.
        if (accumulated >= amountToActivateOn)
        {
            Flyer.SpawnFlyer(flyerToSpawn, transform.position);
            accumulated = 0;
        }
    }
}

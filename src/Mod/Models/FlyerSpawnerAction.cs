/*
 * Attack variant that spawns a flyer at its own position and then runs the base attack. It does
 * neither while the player isn't alive or a fever is active.
 */
using System.Collections;
using System.Collections.Generic;

public class FlyerSpawnerAction : AttackAction
{
    public Flyer flyerToSpawn;

    protected override IEnumerator Attack()
    {
        BoostablePlayerCharacter player = SceneSingletonRequireExisting<IngameController>.Instance.Player;
        // Breaking out here skips the base attack too, not only the spawn.
        if (player.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive || SceneSingleton<FeverController>.Instance.IsFeverActive)
        {
            yield break;
        }


        Flyer.SpawnFlyer(flyerToSpawn, transform.position);

        yield return StartCoroutine(base.Attack());
    }
}

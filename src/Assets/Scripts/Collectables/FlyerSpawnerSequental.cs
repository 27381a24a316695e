/*
 * Spawns flyerPrototype at this object's position on a timer, for as long as the object lives, and
 * tells subscribers about each new flyer. The first spawn comes after spawnTimeInitial seconds and
 * later ones after random gaps. A spawn is skipped while the player is mounted, reserved for
 * carrying or not alive, or while fever is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlyerSpawnerSequental : MonoBehaviour
{
    public delegate void FlyerSpawned(Flyer flyer);

    public Flyer flyerPrototype;
    public AudioClip spawnAudio;

    public float spawnTimeInitial = 2f;
    public float spawnTimeMin = 1f;
    public float spawnTimeMax = 2f;

    public event FlyerSpawned FlyerSpawnedListeners;

    void Start()
    {
        // There is no spawn loop outside a scene that has an IngameController.
        if(IngameController.Instance == null)
            return;

        StartCoroutine(SpawnLoop());
    }

    protected IEnumerator SpawnLoop()
    {
        float spawnTime = spawnTimeInitial;


        while(true)
        {
            while(spawnTime > 0f)
            {
                spawnTime -= Time.deltaTime;
                yield return null;
            }

            // The next gap is set before the skip check, so a skipped spawn still waits a whole
            // new gap. With min 1 and max 2 the gap is a random value in that range; if min is not
            // below max, it is always min.
            spawnTime = spawnTimeMin < spawnTimeMax ? Random.Range(spawnTimeMin, spawnTimeMax) : spawnTimeMin;

            var player = IngameController.Instance.Player;
            if(player.IsMounted || player.IsPlayerCharacterReservedForCarrying || player.VitalityStatus != BattleEntity.Vitality.Alive || SceneSingleton<FeverController>.Instance.IsFeverActive)
                continue;

            UtilityFunctions.OptionalPlayAudio(spawnAudio);
            var flyer = Flyer.SpawnFlyer(flyerPrototype, transform.position);
            // Listeners receive the Flyer returned by SpawnFlyer.
            if(FlyerSpawnedListeners != null)
                FlyerSpawnedListeners(flyer);
        }

    }
}

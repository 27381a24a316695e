/*
 * Spawns powerup pickups and applies powerups to the player. Awake passes the prototype arrays
 * through every IPowerupModifier and indexes the results by name. Once IngameController signals
 * that normal game flow has started, Update checks at jittered intervals, picks a random flyer
 * prototype and may spawn it just off the right edge of the screen. SpawnPowerup attaches a pooled
 * powerup to the player, or refreshes one that is already running. activePowerups tracks live
 * powerups until their disabled event removes them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Handles powerups.
/// </summary>
public class PowerupController : SceneSingleton<PowerupController>
{
    public delegate void PowerupActivated(Powerup p);
    public event PowerupActivated PowerupActivatedListeners;

    public Flyer[] powerupFliers;
    public Powerup[] powerups;

    protected float nextTimeToCheck;
    protected bool track;
    public float timeInterval = 20;
    public float timeIntervalOffset = 2f;
    public float baseSpawnChance = 0.5f;
    /// <summary>
    /// Keyed by flyer prototype name. First is the spawn chance, which Awake sets to
    /// baseSpawnChance for every flyer; Second is the prototype.
    /// </summary>
    protected Dictionary<string, Pair<float, Flyer>> powerupFlyerDict = new Dictionary<string, Pair<float, Flyer>>();
    protected Dictionary<string, Powerup> powerupDict = new Dictionary<string, Powerup>();
    /// <summary>
    /// Powerups currently running on the player, keyed by name. SpawnPowerup adds entries and
    /// PowerupDisabled removes them.
    /// </summary>
    protected Dictionary<string, Powerup> activePowerups = new Dictionary<string, Powerup>();
    public Flyer SpawnPowerupFlyer (Flyer powerup, Vector3 pos)
    {
        var ent = SceneSingleton<BattleEntitySpawner>.Instance.CreateEntity(powerup, pos, true) as Flyer;
        return ent;
    }

    /// <summary>
    /// Returns null when the player is not alive, the name is unknown or activation fails. A second
    /// request for an active powerup refreshes that instance instead of stacking a new one, and
    /// does not notify PowerupActivatedListeners.
    /// </summary>
    public Powerup SpawnPowerup (string powerupName)
    {
        BoostablePlayerCharacter targ = SceneSingletonRequireExisting<IngameController>.Instance.Player;
        if (targ.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive)
            return null;

        // Is this powerup already active?
        if (activePowerups.ContainsKey(powerupName))
        {
            var pup = activePowerups[powerupName];
            pup.Refresh();
            return pup;
        }

        if (!powerupDict.ContainsKey(powerupName))
            return null;
        var spawnedPowerup = ObjectPool.Get<Powerup>(powerupDict[powerupName], false);
        spawnedPowerup.transform.parent = targ.transform;
        spawnedPowerup.transform.localPosition = Vector3.zero;

        bool activationSuccess = spawnedPowerup.Activate(targ);
        if (!activationSuccess)
            return null;

        activePowerups.Add(powerupName, spawnedPowerup);
        // Removing before adding leaves exactly one subscription, even if this pooled instance was
        // handed out and subscribed before.
        spawnedPowerup.PowerupDisabledListeners -= PowerupDisabled;
        spawnedPowerup.PowerupDisabledListeners += PowerupDisabled;

        if (PowerupActivatedListeners != null)
            PowerupActivatedListeners(spawnedPowerup);

        return spawnedPowerup;
    }

    public Vector3 CalculateSpawnPositionForPowerup(Flyer powerup)
    {
        Vector3 playerPos = SceneSingletonRequireExisting<IngameController>.Instance.Player.transform.position;
        playerPos = Camera.main.WorldToViewportPoint(playerPos);
        // A viewport x of 1.3 lies 30% of the screen width past the right edge. Z keeps the
        // player's distance from the camera, so the flyer appears off screen at the player's
        // depth, at a random height between the prototype's screen-space bounds.
        playerPos.x = 1.3f;
        playerPos.y = UnityEngine.Random.Range(powerup.minHeightInScreenSpace, powerup.maxHeightInScreenSpace);
        return Camera.main.ViewportToWorldPoint(playerPos);
    }

    protected void PowerupDisabled(Powerup powerup)
    {
        activePowerups.Remove(powerup.name);
    }

    protected override void Awake()
    {
        base.Awake();

        // StartTracking runs only when normal game flow starts, so Update does nothing until then.
        // Removing before adding avoids a duplicate subscription.
        SceneSingletonRequireExisting<IngameController>.Instance.NormalGameFlowStartedListeners -= StartTracking;
        SceneSingletonRequireExisting<IngameController>.Instance.NormalGameFlowStartedListeners += StartTracking;

        CalculateNextTimeToCheck();

        // Each modifier receives the previous modifier's output, so modifier order decides the
        // final prototype sets.
        var modif = Singleton<GameController>.Instance.ModifierController.GetModifiers<IPowerupModifier>();
        IEnumerable<Flyer> modifiedPowerups = powerupFliers;
        IEnumerable<Powerup> modifiedPowerups_pup = powerups;
        if (modif != null)
        {
            foreach (var all in modif)
            {
                modifiedPowerups = all.SetupPowerupFlyerPrototypes(modifiedPowerups);
                modifiedPowerups_pup = all.SetupPowerupPrototypes(modifiedPowerups_pup);
            }
        }

        powerupFliers = modifiedPowerups.ToArray();
        powerups = modifiedPowerups_pup.ToArray();

        // Dictionary.Add throws if two prototypes share a name.
        foreach (var pup in powerupFliers)
            powerupFlyerDict.Add(pup.name, new Pair<float, Flyer>(baseSpawnChance, pup));

        foreach (var pup in powerups)
            powerupDict.Add(pup.name, pup);
    }

    protected void StartTracking()
    {
        track = true;
        CalculateNextTimeToCheck();
    }

    protected void CalculateNextTimeToCheck()
    {
        // With the default values of 20 and 2, the next check lands 19 to 21 seconds from now.
        nextTimeToCheck = Time.timeSinceLevelLoad + timeInterval + UnityEngine.Random.Range(-timeIntervalOffset * 0.5f, timeIntervalOffset * 0.5f);
    }

    private void Update()
    {
        if (!track) return;

        if (nextTimeToCheck < Time.timeSinceLevelLoad)
        {
            CalculateNextTimeToCheck();

            // Every flyer prototype has equal odds of being picked. The picked flyer then spawns
            // only if a 0 to 1 roll is below its chance, so with baseSpawnChance 0.5 about half of
            // all checks spawn something.
            int determination = Random.Range(0, powerupFliers.Length);
            var chance = powerupFlyerDict[powerupFliers[determination].name];
            if (Random.Range(0f, 1f) < chance.First)
                SpawnPowerupFlyer(chance.Second, CalculateSpawnPositionForPowerup(chance.Second));
        }
    }
}

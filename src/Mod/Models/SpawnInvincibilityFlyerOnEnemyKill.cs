/*
 * Booster that counts enemy kills to spawn a collectable flyer granting timed invincibility. A
 * kill counts only when it has EnemyDefault damage, the player is alive and the spawn cooldown has
 * expired; counted kills fill the indicator. Reaching KillsRequired spawns a flyer, resets the
 * count and starts the cooldown. Collecting the flyer turns invincibility on for Duration seconds.
 * While the shield is on, kills by the player spawn pooled destruction visuals instead of
 * counting, and the player's death ends the shield early.
 */
using UnityEngine;
using System.Collections;

public class SpawnInvincibilityFlyerOnEnemyKill : Booster
{
    public float invulnerabilityBaseTime = 10.0f;
    public float invulnerabilityAttributeScale = 1.0f;
    public float flyerSpawnCooldown = 10f;
    public ActivationIndicator indicator;
    public FlickerGameObjects flicker;
    public GameObject invisibilityIndicator;
    public DestroyObjectAfterTimeHasPassed damageVisuals;
    public Flyer flyerPrototype;
    public AudioClip invincibilityActivationAudio;

    float currentFlyerCooldown = 0f;
    int enemiesKilled;
    bool isShieldActive;
    /// <summary>
    /// Example: base 10, primary attribute 3 and scale 1 give 13 seconds.
    /// </summary>
    float Duration { get { return invulnerabilityBaseTime + (currentPrimaryAttribute * invulnerabilityAttributeScale); } }
    /// <summary>
    /// The secondary attribute serves as the kill threshold and as the indicator's denominator.
    /// </summary>
    float KillsRequired { get { return currentSecondaryAttribute; } }

    /// <summary>
    /// Left empty, so this booster adds nothing to the UI here.
    /// </summary>
    public override void ShowInUI(Transform position)
    {
        // leave blank
    }

    public override void HideFromUI(Transform position)
    {        
        // leave blank
    }

    public override void Activate()
    {
        base.Activate();
        // Removing before adding keeps repeated Activate calls from registering the handler twice.
        SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners -= ActiveBattleEntityKilled;
        SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners += ActiveBattleEntityKilled;

        indicator.UpdateState(0f, false);
        enemiesKilled = 0;
        isShieldActive = false;
        currentFlyerCooldown = 0f;

        // Pools seven destruction visuals and two flyers ahead of use.
        SceneSingleton<PrespawnHandler>.Instance.Pregenerate(damageVisuals, 7);
        SceneSingleton<PrespawnHandler>.Instance.Pregenerate(flyerPrototype, 2);

        SceneSingletonRequireExisting<IngameController>.Instance.OnPlayerHasDiedListeners -= PlayerDied;
        SceneSingletonRequireExisting<IngameController>.Instance.OnPlayerHasDiedListeners += PlayerDied;
    }

    void FlyerCollected(Collectable c)
    {
        invisibilityIndicator.SetActive(true);
        StartCoroutine(InvulnerableSequence());
    }

    void Update()
    {
        // Keeps falling below zero while idle; only a value above zero blocks counting.
        currentFlyerCooldown -= Time.deltaTime;
    }

    protected void ActiveBattleEntityKilled(ActiveBattleEntity enemy, BattleEntity.DamageSourceType reason, BattleEntity from)
    {
        if (isShieldActive)
        {
            // While shielded, only enemies killed by the player get visuals, and no kill counts
            // toward the next flyer.
            if (enemy != null && from == player)
            {
                DestroyObjectAfterTimeHasPassed destructionVisuals = ObjectPool.Get<DestroyObjectAfterTimeHasPassed>(damageVisuals);
                destructionVisuals.transform.position = enemy.transform.position;
                destructionVisuals.gameObject.SetActive(true);
            }

            return;
        }

        // Kills during the cooldown are dropped entirely, not banked.
        if (reason != BattleEntity.DamageSourceType.EnemyDefault || player.VitalityStatus != BattleEntity.EntityVitalityStatus.Alive || currentFlyerCooldown > 0)
        {
            return;
        }
        
        enemiesKilled++;
        indicator.UpdateState((float)enemiesKilled / KillsRequired, true);
        // With KillsRequired 5, the fifth counted kill spawns the flyer and the indicator reads 1.
        if (enemiesKilled >= KillsRequired)
        {
            Flyer f = Flyer.SpawnFlyer(flyerPrototype, transform.position);
            // Each spawned flyer gets its own subscription, so collecting it starts the
            // invulnerable sequence.
            f.collectable.CollectableCollectedListeners += FlyerCollected;

            currentFlyerCooldown = flyerSpawnCooldown;
            enemiesKilled = 0;
        }               
    }

    void PlayerDied()
    {
        ToggleInvincibility(false);
    }

    IEnumerator InvulnerableSequence()
    {
        ToggleInvincibility(true);
        // The wait length is read once when the wait starts; the flicker reads Duration separately
        // when it starts.
        yield return new WaitForSeconds(Duration);
        ToggleInvincibility(false);
    }

    void ToggleInvincibility(bool enable)
    {
        if (enable)
        {
            flicker.StartFlicker(Duration, invisibilityIndicator);
            isShieldActive = true;
            UtilityFunctions.OptionalPlayAudio(invincibilityActivationAudio);
            isShieldActive = true;
            player.Invincible = true;
        }
        else
        {
            // Turning off acts only while the shield is on, so a player death after the shield has
            // ended does nothing.
            if (isShieldActive)
            {
                flicker.StopFlicker();
                invisibilityIndicator.gameObject.SetActive(false);
                player.Invincible = false;
                // Resets the kill indicator to empty as the shield ends.
                indicator.UpdateState(0, false);
                isShieldActive = false;
            }
        }
    }
}

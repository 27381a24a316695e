using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Booster that creates a fireball watcher that protects the hero for a while by growing a shield
/// </summary>
public class FireballProtector : FollowPlayerBooster {
    /// <summary>
    /// The projectile to use when shooting
    /// </summary>
    public FlyingWeapon weapon;
    /// <summary>
    /// The flicker to use when running "low on time"
    /// </summary>
    public FlickerGameObjects flicker;
    /// <summary>
    /// The target to flicker
    /// </summary>
    public GameObject flickerTarget;
    /// <summary>
    /// Whether or not the shield should be active
    /// </summary>
    protected bool shieldActive;
    /// <summary>
    /// The amount of kills since the last shield was used
    /// </summary>
    protected int currentKills;
    /// <summary>
    /// The base minimum scale of the companion
    /// </summary>
    public float minScale = 0.5f;
    /// <summary>
    /// the base maximum scale of the companion
    /// </summary>
    public float maxScale = 10f;
    /// <summary>
    /// The rotation speed of the companion when shield is active
    /// </summary>
    public float rotateAroundSpeed = 1f;
    /// <summary>
    /// The rotation radius of the companion when shield is active
    /// </summary>
    public float rotateRadius = 2f;
    /// <summary>
    /// The rotation depth of the shield
    /// </summary>
    public float rotateDepth = 0.5f;
    /// <summary>
    /// The amount of kills to activate the shield
    /// </summary>
    public int destructionToActivate = 5;
    /// <summary>
    /// The projectile speed
    /// </summary>
    public float projectileSpeed = 10f;
    /// <summary>
    /// The projectile alive time
    /// </summary>
    public float projectileAliveTime = 2f;
    /// <summary>
    /// The scale when shield is activated
    /// </summary>
    public float activatedScale = 1f;

    /// <summary>
    /// Starts checking for kills to grow the companion and/or activating the shield
    /// </summary>
    public override void Activate() {
        base.Activate();
        // Removing before adding keeps a repeated Activate from subscribing the handler twice, so
        // one kill is never counted twice.
        SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners -= ActiveBattleEntityKilled;
        SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners += ActiveBattleEntityKilled;
        player.OnEnemyEntityEncounteredListeners -= EnemyEncountered;
        player.OnEnemyEntityEncounteredListeners += EnemyEncountered;
        // Reset here, so with zero kills the next UpdateScale sets the companion to minScale.
        shieldActive = false;
        currentKills = 0;
        UpdateScale();
        SceneSingleton<PrespawnHandler>.Instance.Pregenerate(weapon, 5);
    }

    public override void Deactivate() {
        // Unsubscribe only when a player is bound, so Deactivate before Activate does not touch
        // the player.
        if (player != null) {
            SceneSingletonRequireExisting<IngameController>.Instance.ActiveBattleEntityDiedListeners -= ActiveBattleEntityKilled;
            player.OnEnemyEntityEncounteredListeners -= EnemyEncountered;
        }
        base.Deactivate();
    }

    /// <summary>
    /// Checks the kills to grow the companion and/or activating the shield
    /// </summary>
    protected void ActiveBattleEntityKilled(ActiveBattleEntity enemy, BattleEntity.DamageSourceType reason, BattleEntity from) {
        // Only buildings killed by EnemyDefault damage count, and only while the hero is intact.
        // Kills made during the shield are ignored, so counting restarts from zero after it.
        if (shieldActive || reason != BattleEntity.DamageSourceType.EnemyDefault ||
            player.VitalityStatus != BattleEntity.DyingStatus.Intact || enemy.entityType != ActiveBattleEntity.EntityType.Building) { return; }
        ++currentKills;
        UpdateState();
    }

    /// <summary>
    /// Fires projectiles at the enemies
    /// </summary>
    protected void EnemyEncountered(BoostablePlayerCharacter cha, BattleEntity enemy) {
        // Projectiles are only fired while the shield is up.
        if (!shieldActive) { return; }
        FlyingWeapon flying = ObjectPool.Get<FlyingWeapon>(weapon, false);
        flying.transform.position = transform.position;
        // Adding the hero's move speed keeps the projectile's speed relative to the hero at
        // projectileSpeed. For example, a move speed of 6 and projectileSpeed of 10 gives 16 units
        // per second to the left.
        flying.ShootToDirection(Vector3.left * SceneSingletonRequireExisting<IngameController>.Instance.playerTarget.CurrentActualMoveSpeedInSeconds +
            Vector3.left * projectileSpeed, SceneSingletonRequireExisting<IngameController>.Instance.transform);
        StartCoroutine(UtilityFunctions.DestroyBattleEntityAfterTimeIfAlive(flying, projectileAliveTime));
    }

    /// <summary>
    /// Conditionally changes states
    /// </summary>
    protected void UpdateState() {
        if (shieldActive) { return; }

        // ShieldSequence runs synchronously up to its first yield and starts
        // ShieldActiveAnimation. That sets activatedScale within this same call, replacing the
        // scale just set.
        if (currentKills >= destructionToActivate) {
            UpdateScale();
            StartCoroutine(ShieldSequence());
        } else {
            UpdateScale();
        }
    }

    /// <summary>
    /// Updates the companion scale based on kills
    /// </summary>
    protected void UpdateScale() {
        // destructionToActivate must be above zero. With min 0.5, max 10 and 2 of 5 kills: ratio
        // 0.4, so s = 0.6 * 0.5 + 0.4 * 10 = 4.3.
        float kills = (float)currentKills / (float)destructionToActivate;
        float s = (1f - kills) * minScale + maxScale * kills;
        follower.transform.localScale = new Vector3(s, s, s);
    }

    /// <summary>
    /// Routine for doing flickering and shield activity
    /// </summary>
    protected IEnumerator ShieldSequence() {
        // Flicker and shield both last currentPrimaryAttribute seconds.
        flicker.StartFlicker(currentPrimaryAttribute, follower.gameObject);
        player.Invincible = true;
        // Must be set before starting the animation, whose loop runs only while this is true.
        shieldActive = true;
        StartCoroutine(ShieldActiveAnimation());
        float time = currentPrimaryAttribute;
        // The shield ends early if the hero stops being intact.
        while (time > 0f && player.VitalityStatus == BattleEntity.DyingStatus.Intact) {
            time -= Time.deltaTime;
            yield return null;
        }
        currentKills = 0;
        shieldActive = false;
        player.Invincible = false;
        // With kills reset to zero, this rescales to minScale. The animation loop sees
        // shieldActive false on its next frame and re-enables the follower.
        UpdateState();
    }

    /// <summary>
    /// Changes the companion node position according to the state
    /// </summary>
    protected IEnumerator ShieldActiveAnimation() {
        // The follower is disabled while this loop writes its position, and re-enabled when the
        // shield ends.
        follower.Disabled = true;
        float phase = 0f;
        Vector3 targetPos = transform.position;
        follower.transform.localScale = new Vector3(activatedScale, activatedScale, activatedScale);
        while (shieldActive) {
            // This traces an ellipse around the booster: rotateRadius wide on x and rotateDepth
            // deep on z. Phase grows by rotateAroundSpeed radians per frame.
            targetPos.x = Mathf.Cos(phase) * rotateRadius + transform.position.x;
            targetPos.z = Mathf.Sin(phase) * rotateDepth + transform.position.z;
            targetPos.y = transform.position.y;
            follower.transform.position = targetPos;

            phase += rotateAroundSpeed;
            yield return null;
        }
        follower.Disabled = false;
    }
}

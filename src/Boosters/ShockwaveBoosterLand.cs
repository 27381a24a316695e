using UnityEngine;

/// <summary>
/// Booster that does damage on land after a double jump
/// </summary>
public class ShockwaveBoosterLand : HeroEffectBoosterBase {
    /// <summary>
    /// Whether or not shockwave from land should be active
    /// </summary>
    private bool landingShockActive;
    /// <summary>
    /// Offset for the damage sphere
    /// </summary>
    public Vector3 damageOffset = Vector3.zero;

    /// <summary>
    /// Checks for jumping and landing
    /// </summary>
    public override void Activate() {
        base.Activate();
        BoostablePlayerCharacter p = SceneSingletonRequireExisting<IngameController>.Instance.Player;
        p.OnLandingListeners -= OnLanding;
        p.OnLandingListeners += OnLanding;
        // Remove-then-add on both events avoids double subscription on repeated Activate.
        p.OnSecondJumpListeners -= OnDoubleJump;
        p.OnSecondJumpListeners += OnDoubleJump;
    }

    /// <summary>
    /// Activates the landing status
    /// </summary>
    protected void OnDoubleJump(BoostablePlayerCharacter cha) {
        // Only a second jump arms the landing shockwave.
        landingShockActive = true;
    }

    /// <summary>
    /// Does the actual damaging 
    /// </summary>
    protected void OnLanding(BoostablePlayerCharacter cha) {
        if (!landingShockActive) { return; }
        // Disarmed before damaging, so each double jump gives at most one shockwave.
        landingShockActive = false;
        Collider[] cols = Physics.OverlapSphere(transform.position + damageOffset, currentPrimaryAttribute, 1 << LayerMask.NameToLayer("EnemyLayer"));
        foreach (Collider col in cols) {
            BattleEntity ent = col.GetComponent<BattleEntity>();
            // Only enemies of another side at or behind the hero's x are hit.
            if (ent == null || ent.OnSameSide(player.sidedWith) || ent.transform.position.x > transform.position.x) { continue; }
            // Unlike the jump shockwave, this deals the player's damage value.
            ent.TakeDamage(player.damage, player, BattleEntity.DamageSourceType.EnemyDefault);
        }
        UtilityFunctions.OptionalPlayAudio(onActivationAudio, false, 1f);
        UtilityFunctions.OptionalPlayParticles(onActivationParticles);
    }

    /// <summary>
    /// Removes itself
    /// </summary>
    public override void Deactivate() {
        if (player != null) {
            player.OnLandingListeners -= OnLanding;
            player.OnSecondJumpListeners -= OnDoubleJump;
        }
        // This destroys the booster object itself and does not call base.Deactivate.
        Destroy(gameObject);
    }

    /// <summary>
    /// Gizmos for visuals on scene view
    /// </summary>
    private void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position + damageOffset, currentPrimaryAttribute);
    }
}

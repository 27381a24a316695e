using UnityEngine;

/// <summary>
/// Booster that emits shockwave on jump or double jump
/// </summary>
public class ShockwaveBoosterJump : HeroEffectBoosterBase {
    /// <summary>
    /// The offset of the damage sphere
    /// </summary>
    public Vector3 damageOffset = Vector3.zero;

    /// <summary>
    /// Checks for jumping
    /// </summary>
    public override void Activate() {
        base.Activate();
        BoostablePlayerCharacter p = SceneSingletonRequireExisting<IngameController>.Instance.Player;
        p.OnFirstJumpListeners -= OnJumping;
        p.OnFirstJumpListeners += OnJumping;
    }

    /// <summary>
    /// Does damage in set area relative to hero
    /// </summary>
    protected void OnJumping(BoostablePlayerCharacter cha) {
        // The radius is currentPrimaryAttribute; the mask has only the "EnemyLayer" bit set.
        Collider[] cols = Physics.OverlapSphere(transform.position + damageOffset, currentPrimaryAttribute, 1 << LayerMask.NameToLayer("EnemyLayer"));
        foreach (Collider col in cols) {
            BattleEntity ent = col.GetComponent<BattleEntity>();
            // Only enemies of another side at or behind the hero's x are hit.
            if (ent == null || ent.OnSameSide(player.sidedWith) || ent.transform.position.x > transform.position.x) { continue; }
            // Jump shockwaves deal a fixed 1 damage.
            ent.TakeDamage(1, player, BattleEntity.DamageSourceType.EnemyDefault);
        }
        UtilityFunctions.OptionalPlayAudio(onActivationAudio, false, 1f);
        UtilityFunctions.OptionalPlayParticles(onActivationParticles);
    }

    /// <summary>
    /// Removes self
    /// </summary>
    public override void Deactivate() {
        if (player != null) {
            player.OnFirstJumpListeners -= OnJumping;
        }
        // This destroys the booster object itself and does not call base.Deactivate.
        Destroy(gameObject);
    }

    /// <summary>
    /// Gizmos for visuals on each scene
    /// </summary>
    private void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position + damageOffset, currentPrimaryAttribute);
    }
}

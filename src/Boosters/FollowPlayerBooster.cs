using UnityEngine;

/// <summary>
/// Booster that spawns a companion that follows the hero and does stuff based on subclass
/// </summary>
public class FollowPlayerBooster : Booster {
    /// <summary>
    /// The companion that follows the hero
    /// </summary>
    public FollowTarget follower;
    /// <summary>
    /// The particles to scale with the hero characters scale
    /// </summary>
    public ParticleSystem[] particlesToScale;
    /// <summary>
    /// The spawn offset to use
    /// </summary>
    public Vector3 spawnOffset = new Vector3(-1f, 1f, 0f);

    /// <summary>
    /// Starts following the player
    /// </summary>
    public override void Activate() {
        base.Activate();
        SpawnFollower(player.gameObject);
        UtilityFunctions.ScaleParticles(player.transform.localScale.x, particlesToScale);
    }

    /// <summary>
    /// Spawns the follower based on target
    /// </summary>
    protected void SpawnFollower(GameObject pl) {
        UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(pl.transform.parent, follower.transform);
        follower.transform.parent = pl.transform.parent;
        follower.gameObject.SetActive(true);
        follower.transform.position = pl.transform.position + spawnOffset;
        follower.transform.localScale = follower.transform.localScale * pl.transform.localScale.x;
        follower.followTarget = pl.transform;
        follower.AnimationOffset = Vector3.Scale(follower.animationOffset, pl.transform.localScale);
        follower.offset *= pl.transform.localScale.x;
        follower.Disabled = false;
    }

    /// <summary>
    /// Hides visuals for the UI
    /// </summary>
    public override void HideFromUI(Transform node) {
        follower.transform.parent = transform;
        follower.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows visuals for the UI
    /// </summary>
    public override void ShowInUI(Transform node) {
        UtilityFunctions.ScaleParticles(node.localScale.x, particlesToScale);
        SpawnFollower(node.gameObject);
    }
}

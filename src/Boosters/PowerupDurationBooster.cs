using UnityEngine;

/// <summary>
/// Booster powerup that increases all powerup durations linearly by the set amount
/// </summary>
public class PowerupDurationBooster : FollowPlayerBooster {
    /// <summary>
    /// Activates the booster
    /// </summary>
    public override void Activate() {
        base.Activate();
        SceneSingletonRequireExisting<IngameController>.Instance.PowerupDurationExtra += currentPrimaryAttribute;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Booster that spawns a companion character that follows the player and has an action
/// </summary>
public class FollowingCharacterSpawner : Booster {
    /// <summary>
    /// The character that is spawned as the companion with behaviour
    /// </summary>
    public FollowingCharacter companion;
    /// <summary>
    /// Whether or not the follower is flying
    /// </summary>
    public bool isFlying;
    /// <summary>
    /// Spawn offset of the companion relative to the target
    /// </summary>
    public Vector3 offset = new Vector3(10f, 5f, 0f);
    /// <summary>
    /// Offset per companion for spacing in case of multiple companions
    /// </summary>
    public Vector3 offsetForMultipleCompanionsLoadout = new Vector3(2f, 2f, 0f);
    /// <summary>
    /// Whether or not to scale the companion x axis scale with the hero x scale
    /// </summary>
    public bool scaleCompanionWithHeroScale = true;
    /// <summary>
    /// The amount of companions to spawn
    /// </summary>
    public int spawnAmount = 1;
    /// <summary>
    /// The list of currently active companion instances
    /// </summary>
    protected List<FollowingCharacter> companionInstances = new List<FollowingCharacter>();

    /// <summary>
    /// Spawns the companions
    /// </summary>
    public override void Activate() {
        base.Activate();
        // Companions are placed relative to the player and become siblings of it.
        SpawnCompanions(spawnAmount, player.transform, offset, offsetForMultipleCompanionsLoadout);
        foreach (FollowingCharacter comp in companionInstances) {
            comp.StartRunning();
        }
    }

    /// <summary>
    /// Spawns the runtime companions
    /// </summary>
    /// <param name="count">the amount to spawn</param>
    /// <param name="targetTransform">the target to spawn the companions on</param>
    /// <param name="offs">the initial offset</param>
    /// <param name="offsetMultiplier">the multiple to multiply the offset in the order of companions</param>
    protected void SpawnCompanions(int count, Transform targetTransform, Vector3 offs, Vector3 offsetMultiplier) {
        for (int i = 0; i < count; ++i) {
            FollowingCharacter follower = Instantiate(companion) as FollowingCharacter;
            // Each companion is stepped further by the multi-companion offset. With (10,5,0) and
            // (2,2,0), the third one (i = 2) sits at +(14,9,0).
            follower.transform.position = targetTransform.position + offs + offsetForMultipleCompanionsLoadout * i;
            // Parenting to the target's parent makes the companion a sibling, not a child of the
            // target.
            follower.transform.parent = targetTransform.parent;

            // Only x and z follow the hero's scale, so a mirrored hero (negative x) mirrors the
            // companion, while y is kept.
            if (scaleCompanionWithHeroScale) {
                Vector3 originalScale = follower.transform.localScale;
                originalScale.x *= targetTransform.localScale.x;
                originalScale.z *= targetTransform.localScale.z;
                follower.transform.localScale = originalScale;
            }

            // The companion prefab must implement IBoosterAttributeReceiver, otherwise rec is null
            // and the next call throws.
            IBoosterAttributeReceiver rec = follower as IBoosterAttributeReceiver;
            rec.SetPrimaryAttribute(currentPrimaryAttribute);
            rec.SetSecondaryAttribute(currentSecondaryAttribute);

            companionInstances.Add(follower);
            
            CompanionCardInfo info = follower.gameObject.AddComponent<CompanionCardInfo>();
            info.CardId = BoosterCardId;
        }
    }

    /// <summary>
    /// Destroys the companions
    /// </summary>
    public override void Deactivate() {
        // Clearing after destroying keeps no destroyed references for the next Activate or
        // ShowInUI.
        if (companionInstances.Count > 0) {
            foreach (FollowingCharacter inst in companionInstances) {
                Destroy(inst.gameObject);
            }
            companionInstances.Clear();
        }

        base.Deactivate();
    }

    /// <summary>
    /// Shows the companions in the shop UI
    /// </summary>
    public override void ShowInUI(Transform node) {
        // The UI preview shares companionInstances with gameplay, and HideFromUI clears it.
        SpawnCompanions(spawnAmount, node, offset, offsetForMultipleCompanionsLoadout);
        foreach (FollowingCharacter inst in companionInstances) {
            Bounds visual = inst.VisualBounds;
            visual.size = UtilityFunctions.TransformIgnoreTranslation(inst.transform, visual.size);
            visual.center = UtilityFunctions.TransformIgnoreTranslation(inst.transform, visual.center);

            Vector3 offset = Vector3.zero;
            // This lifts the companion so the bottom of its bounds sits at the node. For example,
            // center y 0.5 and extents y 1 gives a raise of 0.5.
            offset.y = -visual.center.y + visual.extents.y;
            inst.transform.position += offset;

            inst.DisableParticleSystem();
            // Idle is played only when the animation has that clip.
            if (inst.AnimationTarget != null && inst.AnimationTarget.GetClip("idle") != null) {
                inst.AnimationTarget.Play("idle");
            }
        }
    }

    /// <summary>
    /// Hides the companions from shop UI
    /// </summary>
    public override void HideFromUI(Transform visuals) {
        foreach (FollowingCharacter inst in companionInstances) {
            Destroy(inst.gameObject);
        }
        companionInstances.Clear();
    }
}

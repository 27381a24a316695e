using UnityEngine;

/// <summary>
/// Base class for boosters that effect the hero visually
/// </summary>
public class HeroEffectBoosterBase : Booster {
    /// <summary>
    /// The constant effect particles
    /// </summary>
    public ParticleSystem[] constantEffectParticles;
    /// <summary>
    /// The particles to play when activation effects are played
    /// </summary>
    public ParticleSystem[] onActivationParticles;
    /// <summary>
    /// The audio to play on activation effects
    /// </summary>
    public AudioClip onActivationAudio;
    /// <summary>
    /// The offset of the effects
    /// </summary>
    public Vector3 effectOffset = Vector3.zero;
    /// <summary>
    /// The nodes to relocate on the hero on activation
    /// </summary>
    public RelocateNode[] relocateNodes;

    /// <summary>
    /// Starts the effects
    /// </summary>
    public override void Activate() {
        transform.localPosition += effectOffset;
        base.Activate();
        RelocateNodes(player.transform);
        Vector3 s = player.transform.localScale;
        ScaleParticles(s.x);
        UtilityFunctions.OptionalPlayParticles(constantEffectParticles);
    }

    /// <summary>
    /// Relocates nodes on the heroes armatures to allow more complex control
    /// </summary>
    protected void RelocateNodes(Transform parent) {
        foreach (RelocateNode rel in relocateNodes) {
            Transform par = UtilityFunctions.FindChildRecursive(parent, rel.parentNodeName);
            if (par == null) { continue; }
            UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(par, rel.node);
        }
    }

    /// <summary>
    /// Moves the nodes back to the original locations
    /// </summary>
    protected void RelocateNodesBack() {
        foreach (RelocateNode rel in relocateNodes) {
            UtilityFunctions.SetParentTransformNegatingLocalTransformChanges(transform, rel.node);
        }
    }

    /// <summary>
    /// Scales particles to match the hero
    /// </summary>
    /// <param name="s">the scale to match</param>
    protected void ScaleParticles(float s) {
        UtilityFunctions.ScaleParticles(s, constantEffectParticles);
        UtilityFunctions.ScaleParticles(s, onActivationParticles);
    }

    /// <summary>
    /// Hides the constant visuals from the UI
    /// </summary>
    public override void HideFromUI(Transform visuals) {
        UtilityFunctions.OptionalStopParticles(constantEffectParticles);
        RelocateNodesBack();
        foreach (RelocateNode rel in relocateNodes) {
            rel.node.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the constant visuals in the UI
    /// </summary>
    public override void ShowInUI(Transform visuals) {
        RelocateNodes(visuals);
        Vector3 s = visuals.localScale;
        ScaleParticles(s.x);
        UtilityFunctions.OptionalPlayParticles(constantEffectParticles);
        foreach (RelocateNode rel in relocateNodes) {
            rel.node.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Helper class for relocating nodes
    /// </summary>
    [System.Serializable]
    public class RelocateNode {
        /// <summary>
        /// The parent node name to relocate under
        /// </summary>
        public string parentNodeName;
        /// <summary>
        /// The node to move
        /// </summary>
        public Transform node;
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Booster that gives wings to the hero and allows gliding
/// </summary>
public class GliderBoost : Booster {
    /// <summary>
    /// The prototype for the wings object
    /// </summary>
    public Wings wingsPrototype;
    /// <summary>
    /// The animation to use when gliding
    /// </summary>
    public AnimationClip glideAnimation;
    /// <summary>
    /// How long the hero can glide
    /// </summary>
    private float glideTimer;
    /// <summary>
    /// The active wings
    /// </summary>
    private Wings wings;
    /// <summary>
    /// The runtime glide sequence
    /// </summary>
    private IEnumerator glideSequence;
    /// <summary>
    /// Whether or not jumping was held
    /// </summary>
    private bool isToggled;

    /// <summary>
    /// Binds the booster to the player and spawns the wings visuals
    /// </summary>
    public override void Activate() {
        base.Activate();
        CustomizationItemHandler handler = player.GetComponent<CustomizationItemHandler>();
        if (handler != null) {
            // Wings attach to the "wings_pos" slot when customization exists, otherwise to the
            // player root.
            SetupWingsToHero(handler.GetCustomizationSlot("wings_pos").transform);
        } else {
            SetupWingsToHero(player.transform);
        }
        // The glide budget is currentPrimaryAttribute seconds and is refilled on landing.
        glideTimer = currentPrimaryAttribute;
        player.OnHoldingActionToggledListeners -= HoldingToggled;
        player.OnHoldingActionToggledListeners += HoldingToggled;
    }

    /// <summary>
    /// Updates jump holding status
    /// </summary>
    protected void HoldingToggled(BoostablePlayerCharacter cha, bool val) {
        isToggled = val;
    }

    /// <summary>
    /// replenishes the timer for gliding
    /// </summary>
    protected void PlayerLanded() {
        glideTimer = currentPrimaryAttribute;
    }

    /// <summary>
    /// Does the actual gliding physics
    /// </summary>
    private void FixedUpdate() {
        // The glide routine is stepped by hand here, so each of its yields is one physics step and
        // fixedDeltaTime is the right timestep.
        if (player == null || !isActive) { return; }
        // Dropping the sequence here skips Glide's ending steps: the animation stop and the state
        // reset.
        if (player.CurrentState == RunningCharacter.CharacterState.Carried || player.VitalityStatus != BattleEntity.DyingStatus.Intact) {
            glideSequence = null;
            wings.Idle();
            return;
        }
        // Gliding starts only while jump is held in the air with time left, and never restarts a
        // running glide.
        if (isToggled && glideTimer > 0f && !player.IsGrounded && glideSequence == null) {
            glideSequence = Glide();
        }
        if (glideSequence != null && !glideSequence.MoveNext()) {
            glideSequence = null;
        }
        if (wings.IsFlying && glideSequence == null) {
            wings.Idle();
        }
        // The timer refills on every physics step spent on the ground.
        if (player.IsGrounded) {
            PlayerLanded();
        }
    }

    /// <summary>
    /// Removes the wings
    /// </summary>
    public override void Deactivate() {
        if (wings != null) {
            Destroy(wings.gameObject);
            wings = null;
        }
        base.Deactivate();
    }

    /// <summary>
    /// Shows the wings in the UI
    /// </summary>
    public override void ShowInUI(Transform visuals) {
        CustomizationItemHandler handler = visuals.GetComponent<CustomizationItemHandler>();
        if (handler == null) {
            SetupWingsToHero(visuals);
            return;
        }
        SetupWingsToHero(handler.GetCustomizationSlot("wings_pos").transform);
    }

    /// <summary>
    /// Hides the gliding wings from the UI
    /// </summary>
    public override void HideFromUI(Transform visuals) {
        if (wings == null) { return; }
        Destroy(wings.gameObject);
    }

    /// <summary>
    /// Routine that handles gliding physics and animations
    /// </summary>
    private IEnumerator Glide() {
        // Waits 0.1 s of physics time first; at a 0.02 s step that is 5 steps.
        float glideDelay = .1f;
        while (glideDelay > 0f) {
            glideDelay -= Time.fixedDeltaTime;
            yield return null;
        }
        while (glideTimer > 0f && isToggled && !player.IsGrounded) {
            Vector3 force = player.GetForce();
            // Only falling is slowed, so the rising part of a jump and its time are untouched.
            if (force.y < 0f) {
                if (!wings.IsFlying) { wings.Fly(); }
                if (!player.AnimationTarget.IsPlaying(glideAnimation.name)) {
                    player.PlayAnimation(glideAnimation.name, true, .1f, 1.0f, 0f, 1f);
                }
                glideTimer -= Time.fixedDeltaTime;
                // Vertical force is pinned at -currentSecondaryAttribute, giving a constant fall
                // rate; for example, 2 yields force.y = -2.
                force.y = -currentSecondaryAttribute;
                player.SetForce(force);
            }
            yield return null;
        }
        player.AnimationTarget.Stop(glideAnimation.name);
        player.CurrentState = RunningCharacter.CharacterState.Jumping;
        player.ResetAnimationState();
    }

    /// <summary>
    /// Replaces the wings on given node
    /// </summary>
    private void SetupWingsToHero(Transform node) {
        if (wings != null) {
            Destroy(wings.gameObject);
            wings = null;
        }
        wings = Instantiate(wingsPrototype) as Wings;
        // Setting parent keeps the world transform and changes localScale, so the prefab's local
        // scale is saved and restored.
        Vector3 original = wings.transform.localScale;
        wings.transform.parent = node;
        wings.transform.localPosition = Vector3.zero;
        wings.transform.localScale = original;
        wings.Idle();
    }
}

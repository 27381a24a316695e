using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Booster that gives hero an air dash after jump is exhausted
/// </summary>
public class PandaAirDash : FollowPlayerBooster {
    /// <summary>
    /// a playable animation for the hero during dash
    /// </summary>
    public AnimationClip heroAnimation;
    /// <summary>
    /// The particles to play during dash
    /// </summary>
    public ParticleSystem[] dashParticles;
    /// <summary>
    /// The air dash audio effect
    /// </summary>
    public AudioClip airDashAudioEffect;
    /// <summary>
    /// Whether or not the can dash
    /// </summary>
    protected bool available;
    /// <summary>
    /// Whether or not a dash is currently processing
    /// </summary>
    protected bool dashing;
    /// <summary>
    /// The speed added on dash that needs to be removed
    /// </summary>
    protected float addedSpeed;
    /// <summary>
    /// the speed multiplier for the dash
    /// </summary>
    public float speedMultiplier = 2f;
    /// <summary>
    /// The scale to use on dashing
    /// </summary>
    public float scaleOnActivation = 2f;
    /// <summary>
    /// The time it scales back to normal
    /// </summary>
    public float scaleBackToNormalTime = 2f;
    /// <summary>
    /// An offset for the dash position
    /// </summary>
    public Vector3 offsetOnActivation = Vector3.zero;
    /// <summary>
    /// The original scale
    /// </summary>
    protected float originalScale = 1f;

    /// <summary>
    /// Activates the booster
    /// </summary>
    public override void Activate() {
        base.Activate();
        player.OnJumpAttemptListeners -= PlayerTriedToJump;
        player.OnJumpAttemptListeners += PlayerTriedToJump;
        originalScale = follower.transform.localScale.x;
        available = true;
    }

    /// <summary>
    /// Deactivates the booster
    /// </summary>
    public override void Deactivate() {
        if (player == null) { return; }
        player.OnJumpAttemptListeners -= PlayerTriedToJump;
        if (dashing) { player.PlayerInputDisabled = false; }
        base.Deactivate();
    }

    private void OnEnable() {
        CheckAirDashTime();
    }

    /// <summary>
    /// Whether perk from card or perk from potion
    /// </summary>
    public void CheckAirDashTime() {
        foreach (var card in Singleton<GameController>.Instance.SelectedCards) {
            if (card.ID.Equals("6") &&
               Singleton<GameState>.Instance.CalculateCardPrimaryAttribute("6", -1) >
                Singleton<GameState>.Instance.ConfigurationData.PandaAirDashTime) {
                SetAttributes(Singleton<GameState>.Instance.CalculateCardPrimaryAttribute("6", -1),
                  Singleton<GameState>.Instance.CalculateCardSecondaryAttribute("6", -1));
                Activate();
                return;
            }
        }
        SetAttributes(Singleton<GameState>.Instance.ConfigurationData.PandaAirDashTime, Singleton<GameState>.Instance.CalculateCardSecondaryAttribute("6", -1));

        Activate();
    }

    /// <summary>
    /// Checks if hero is grounded
    /// </summary>
    private void Update() {
        if (player == null || !isActive) { return; }
        if (player.IsGrounded) { PlayerLanded(); }
    }

    /// <summary>
    /// Marks itself as available again
    /// </summary>
    protected void PlayerLanded() {
        available = true;
    }

    /// <summary>
    /// Does the actual dash
    /// </summary>
    protected void PlayerTriedToJump(BoostablePlayerCharacter cha) {
        if (!available || dashing ||
            cha.CurrentState == RunningCharacter.CharacterState.Carried ||
            cha.IsPlayerCharacterReservedForCarrying || cha.VitalityStatus != BattleEntity.DyingStatus.Intact ||
            cha.JumpsAvailable > 0) { return; }
        available = false;
        StartCoroutine(Dash());
    }

    /// <summary>
    /// The dash sequence
    /// </summary>
    protected IEnumerator Dash() {
        dashing = true;
        player.PlayerInputDisabled = true;
        yield return StartCoroutine(AttachOnPlayer());
        yield return StartCoroutine(DoDash());
        yield return StartCoroutine(DetachFromPlayer());

        player.PlayerInputDisabled = false;
        dashing = false;
    }

    /// <summary>
    /// Changes the position to dash position and starts dash
    /// </summary>
    protected IEnumerator AttachOnPlayer() {
        follower.Disabled = true;
        follower.transform.position = transform.position + offsetOnActivation;
        follower.transform.localScale = new Vector3(scaleOnActivation, scaleOnActivation, scaleOnActivation);
        player.Invincible = true;
        player.PlayAnimation(heroAnimation.name, true, 0.3f, 1f, 0f, 1f);
        yield break;
    }

    /// <summary>
    /// Does the actual dash which continues until input is released, boostercooldown reached or something blocks the way
    /// </summary>
    protected IEnumerator DoDash() {
        UtilityFunctions.OptionalPlayParticles(dashParticles);
        UtilityFunctions.OptionalPlayAudio(airDashAudioEffect, false, 1f);
        PlayerTarget playerTarget = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget;
        bool dashing = true;
        float addition = 1f / currentPrimaryAttribute;
        float t = 0f;
        addedSpeed = playerTarget.CurrentRunSpeedInSeconds * (speedMultiplier - 1f);

        playerTarget.AddTemporarySpeedModifier(addedSpeed);
        while (dashing &&
            !player.IsPlayerCharacterReservedForCarrying &&
            player.CurrentState != RunningCharacter.CharacterState.Carried &&
            player) {
            if (t >= 1f) {
                t = 1f;
                dashing = false;
            }
            if (player.IsTouchingWall) {
                dashing = false;
                continue;
            }
            Vector3 force = player.GetForce();
            force.y = 0;
            player.SetForce(force);
            follower.transform.position = transform.position + offsetOnActivation;
            t += Time.deltaTime * addition;
            yield return null;
            
        }
        playerTarget.AddTemporarySpeedModifier(-addedSpeed);
        UtilityFunctions.OptionalStopParticles(dashParticles);
    }

    /// <summary>
    /// Resets the necessary values back to normal values
    /// </summary>
    protected IEnumerator DetachFromPlayer() {
        follower.Disabled = false;
        player.Invincible = false;
        player.JumpsAvailable = player.MaxJumps - 1;
        yield return StartCoroutine(UtilityFunctions.ScaleTo(follower.transform, follower.transform.localScale,
            new Vector3(originalScale, originalScale, originalScale), 1f / scaleBackToNormalTime));
    }
}

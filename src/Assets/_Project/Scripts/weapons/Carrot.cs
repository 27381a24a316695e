/*
 * A projectile that, on its first ground contact, plays its ground-hit particles, waits briefly
 * and then starts dying. Its dying sequence plays death audio, animation and particles, hides the
 * visuals, waits delayAfterGroundHit and then calls Die.
 */
using UnityEngine;
using System.Collections;

public class Carrot : FlyingWeapon
{
    public  float          delayAfterGroundHit = 0.2f;
    public  ParticleSystem groundHitParticles;

    protected override void CollidedWithGround()
    {
        StartCoroutine(PlayParticlesAndWait());
    }

    IEnumerator PlayParticlesAndWait()
    {
        // The groundHit flag makes repeated ground contacts start only one wait. This override
        // replaces the base ground handling, so the base hit audio and sticking do not run.
        if (groundHit)
            yield break;

        groundHit = true;

        if (groundHitParticles != null)
            groundHitParticles.Play();

        yield return new WaitForSeconds(0.2f);

        StartDyingSequence(DamageSourceType.Unknown,null);
    }

    protected override IEnumerator DyingSequence(DamageSourceType reason, BattleEntity from)
    {
        yield return StartCoroutine(WaitForDelayAfterDeath(reason, from));
    }

    IEnumerator WaitForDelayAfterDeath(DamageSourceType reason, BattleEntity from)
    {
        // Play death audio.
        UtilityFunctions.OptionalPlayAudio(dyingAudio, false);

        // Play optional death animation.
        if (dyingAnimation != null)
            AnimationTarget.CrossFade(dyingAnimation.name, 0.1f);

        // Play optional death particles
        if (dyingParticles != null)
            dyingParticles.Play();

        if (hideVisuals != null)
            hideVisuals.SetActive(false);

        yield return new WaitForSeconds(delayAfterGroundHit);

        Die(reason,from);
    }
}

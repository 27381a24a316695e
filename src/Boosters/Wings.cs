/*
 * Drives the glider wings' look: Fly and Idle set IsFlying, crossfade to the matching clip and
 * start or stop the fly particles, and Fly also plays its sound.
 */
using UnityEngine;

/// <summary>
/// The wings the glider booster gives to the hero: folded when idle, flapping when gliding.
/// </summary>
public class Wings : MonoBehaviour
{
    public Animation wingsAnimation;
    public AnimationClip idleAnimation;
    public AnimationClip flyAnimation;
    public ParticleSystem[] flyParticles;
    public AudioClip flyAudio;

    public bool IsFlying { get; private set; }

    public void Fly()
    {
        IsFlying = true;
        PlayClip(flyAnimation);
        UtilityFunctions.OptionalPlayParticles(flyParticles);
        UtilityFunctions.OptionalPlayAudio(flyAudio);
    }

    public void Idle()
    {
        IsFlying = false;
        PlayClip(idleAnimation);
        UtilityFunctions.OptionalStopParticles(flyParticles);
    }

    protected void PlayClip(AnimationClip clip)
    {
        // The Animation is looked up among the children on first use when none is assigned; if
        // none is found or the clip is null, the state still changes but nothing plays.
        if (wingsAnimation == null)
        {
            wingsAnimation = GetComponentInChildren<Animation>();
        }
        if (wingsAnimation == null || clip == null)
        {
            return;
        }
        wingsAnimation.CrossFade(clip.name, 0.1f);
    }
}

/*
 * Base for timed player powerups that subclasses finish with Refresh. Activate plays pick-up
 * audio, starts a pooled looping clip and particles, and, when particles are set, hooks the
 * owner's before-death event. Player death then routes to Deactivate. Deactivate undoes that hook,
 * returns the audio source, stops the particles, notifies PowerupDisabledListeners and hands the
 * instance back to ObjectPool.
 */
using UnityEngine;

public abstract class Powerup : MonoBehaviour
{
    public delegate void PowerupDisabled(Powerup p);

    public ParticleSystem[] powerupParticles;
    public AudioClip powerupPickAudio;
    public AudioClip powerupActiveAudio;
    public AudioClip powerupEndsAudio;

    public float duration = 8f;

    /// <summary>
    /// Pooled source for the active clip, held until Deactivate stops and returns it.
    /// </summary>
    protected AudioSource source;

    private PlayerCharacter owner;

    public event PowerupDisabled PowerupDisabledListeners;

    public abstract void Refresh();

    public virtual bool Activate(PlayerCharacter cha)
    {
        if(powerupActiveAudio != null)
        {
            source = UtilityFunctions.GetAudioSourceForClip(powerupActiveAudio, this);
            source.Play();
        }
        UtilityFunctions.OptionalPlayAudio(powerupPickAudio);
        if(powerupParticles == null)
            return true;
        foreach(var particle in powerupParticles)
            particle.Play();

        // Remove-then-add keeps one subscription if the powerup is activated again on the same
        // character.
        cha.OnBeforeDeathListeners -= PlayerDied;
        cha.OnBeforeDeathListeners += PlayerDied;
        owner = cha;
        return true;
    }

    protected virtual void PlayerDied(BattleEntity entity, BattleEntity.DamageSourceType reason, BattleEntity from)
    {
        Deactivate();
    }

    protected virtual void Deactivate()
    {
        if(owner != null)
        {
            owner.OnBeforeDeathListeners -= PlayerDied;
            owner = null;
        }

        if(source != null)
        {
            source.Stop();
            UtilityFunctions.ReturnAudioSource(source);
            source = null;
        }

        if(powerupParticles != null)
            foreach(var particle in powerupParticles)
                particle.Stop();

        UtilityFunctions.OptionalPlayAudio(powerupEndsAudio);
        
        // Listeners are told before the instance goes back to the pool.
        if(PowerupDisabledListeners != null)
            PowerupDisabledListeners(this);

        Powerup self = this;
        ObjectPool.Return(ref self);
    }

    protected float CalculateDuration()
    {
        // For example, an 8 s base plus 2 s of extra time gives 10 s.
        return duration + IngameController.Instance.PowerupDurationExtra;
    }
}

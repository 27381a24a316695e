/*
 * Plays a purchase effect. The node and the animation object are switched on and the animation
 * plays to its end. Then the particles and the explosion sound play, and the node stays on until
 * none of the particle systems is still playing.
 */
using UnityEngine;
using System.Collections;

public class BuySequence : MonoBehaviour {

    public GameObject node;
    public Animation anim;
    public ParticleSystem[] particleSystems;

    public AudioClip cardRevealedEffectAudio;
    public AudioClip upgradeExplosionAudio;
   
    public void StartBuySequence()
    {
        StartCoroutine(BuyItemSequence());
    }

    private IEnumerator BuyItemSequence()
    {
        node.SetActive(true);
        anim.gameObject.SetActive(true);
        anim.Play();
        while (anim.isPlaying){
            yield return null;
        }
        anim.gameObject.SetActive(false);
        UtilityFunctions.OptionalPlayParticles(particleSystems);
        UtilityFunctions.OptionalPlayAudio(upgradeExplosionAudio);
        bool particlesPlaying = true;
        while (particlesPlaying)
        {
            // Waits a frame before each check, and the node turns off in the first frame in which
            // no system reports playing.
            yield return null;
            particlesPlaying = false;
            foreach (var particleSystem in particleSystems)
            {
                if (particleSystem.isPlaying)
                {
                    particlesPlaying = true;
                    break;
                }
            }
        }
        node.SetActive(false);
    }

    void OnDisable()
    {
        // Disabling stops the sequence wherever it is, so the final node.SetActive(false) is
        // skipped.
        StopAllCoroutines();
    }
}

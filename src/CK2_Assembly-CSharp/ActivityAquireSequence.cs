/*
 * Plays a short unlock effect. The particle object is switched on and the unlock sound plays, then
 * after delayAfterParticles seconds the particles are switched off and the optional callback runs.
 */
using UnityEngine;
using System.Collections;

public class ActivityAquireSequence : MonoBehaviour
{
    private System.Action Callback = null;

    public GameObject particleGameObject = null;
    public AudioClip unlockAudio = null;
    public float delayAfterParticles = 1;

    public void StartAuireSequence(System.Action callback = null)
    {
        // The callback is kept in a field, so starting again before the delay ends replaces the
        // earlier callback for both runs.
        Callback = callback;
        StartCoroutine(AquireSequence());
    }

    private IEnumerator AquireSequence()
    {
        ParticleSequence(true);
        AudioSequence();
        yield return new WaitForSeconds(delayAfterParticles);
        ParticleSequence(false);
        if (Callback != null) Callback();
    }

    void ParticleSequence(bool activate)
    {
        particleGameObject.SetActive(activate);
    }

    void AudioSequence()
    {
        UtilityFunctions.OptionalPlayAudio(unlockAudio);
    }

    //edge case
    void OnDisable()
    {
        // If the object is deactivated mid-sequence, the coroutine stops, so the particles are
        // switched off here and the callback never runs.
        ParticleSequence(false);
    }
}

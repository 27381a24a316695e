/*
 * Plays particle systems by name: Awake indexes particleEffectsList by each system's GameObject
 * name, and PlayEffect ignores ids with no match.
 */
using System.Collections.Generic;

using UnityEngine;

public class CameraVisualEffectsHandler : MonoBehaviour
{
    public ParticleSystem[] particleEffectsList;

    protected Dictionary <string, ParticleSystem> particleEffects = new Dictionary <string, ParticleSystem> ();

    void Awake ()
    {
        foreach (ParticleSystem effect in particleEffectsList) {
            // Dictionary.Add throws if two systems share a name.
            particleEffects.Add (effect.name, effect);
        }
    }

    public void PlayEffect (string id)
    {
        if (!particleEffects.ContainsKey (id)) {
            return;
        }

        particleEffects[id].Play ();
    }
}

/*
 * Serves as the base for background themes. Subclasses turn their content on or off in Activate
 * and Deactivate, reuse the particle and object toggles here, and call ThemeIsReady to pass
 * themselves to ThemeTransitionCompleteListeners.
 */
using UnityEngine;

public abstract class Theme : MonoBehaviour
{
    public delegate void ThemeTransitionComplete(Theme theme);
    public event ThemeTransitionComplete ThemeTransitionCompleteListeners;

    public ParticleSystem[] particles;
    public GameObject[] other;

    public abstract void Activate();
    public abstract void Deactivate();

    protected void ThemeIsReady()
    {
        if (ThemeTransitionCompleteListeners != null)
            ThemeTransitionCompleteListeners(this);
    }

    /// <summary>
    /// Plays or stops every listed particle system; a null array does nothing.
    /// </summary>
    protected virtual void EnableParticles(bool value)
    {
        if(particles == null)
            return;

        foreach (var particle in particles)
        {
            if (value)
            {
                particle.Play();
            }
            else
            {
                particle.Stop();
            }
        }
    }

    protected virtual void EnableOther(bool value)
    {
        if(other == null)
            return;

        foreach (var g in other)
        {
            g.SetActive(value);
        }
    }
}

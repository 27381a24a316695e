/*
 * Switches a theme on at once: Activate enables its LoopingObject parallaxes, particles and other
 * objects and reports ready in the same call. Deactivate switches them all off without any ready
 * signal.
 */
using UnityEngine;

public class ImmediateSwitchTheme : Theme
{
    public LoopingObject[] parallaxes;

    public override void Activate()
    {
        EnableParallaxes(true);
        EnableParticles(true);
        EnableOther(true);
        ThemeIsReady();
    }

    public override void Deactivate()
    {
        EnableParallaxes(false);
        EnableParticles(false);
        EnableOther(false);
    }

    protected virtual void EnableParallaxes(bool value)
    {
        if (parallaxes == null) return;
        foreach (var parallax in parallaxes)
        {
            parallax.gameObject.SetActive(value);
        }
    }
}

/*
 * Scrolls its parallaxes in and out instead of switching them. Readiness is reported when
 * transitioningParallax raises TransitionDoneListeners, or at once on activation if
 * transitioningParallax is not set.
 */
using UnityEngine;

public class TransitioningTheme : Theme
{
    public TransitioningLoopingObject transitioningParallax;
    public TransitioningLoopingObject[] parallaxes;

    public override void Activate()
    {
        EnableParallaxes(true);
        EnableParticles(true);
        EnableOther(true);
    }

    public override void Deactivate()
    {
        EnableParallaxes(false);
        EnableParticles(false);
        EnableOther(false);
    }

    protected void ParallaxTransitioningDone()
    {
        ThemeIsReady();
    }

    protected virtual void EnableParallaxes(bool value)
    {
        if (parallaxes != null)
        {
            foreach (var parallax in parallaxes)
            {
                if (value)
                {
                    parallax.gameObject.SetActive(true);
                    parallax.TransitionIn();
                }
                else
                {
                    // TransitionOut leaves the parts scrolling until they are out of view, after
                    // which the object deactivates itself.
                    parallax.TransitionOut();
                }
            }
        }

        if (transitioningParallax == null) // Avoid IngameLoadingScreen softlock
        {
            if (value)
            {
                ParallaxTransitioningDone();
            }

            return;
        }


        if (value)
        {
            transitioningParallax.gameObject.SetActive(true);
            // Removing the handler before adding it keeps a single subscription when the theme is
            // activated repeatedly, so ThemeIsReady fires once per transition.
            transitioningParallax.TransitionDoneListeners -= ParallaxTransitioningDone;
            transitioningParallax.TransitionDoneListeners += ParallaxTransitioningDone;
            transitioningParallax.TransitionIn();
        }
        else
        {
            transitioningParallax.TransitionOut();
        }
    }
}

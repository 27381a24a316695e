/*
 * Switches on an attractor that pulls in CollectableResources marked attractable, for a timed
 * period with flickering visuals. When the timer runs out, Attract is turned off. The attractor is
 * given Deactivate as its stop callback, along with the filter and its own collect loop.
 */
using UnityEngine;
using System.Collections;

public class MagnetPowerup : FlickeringPowerup
{
    public AttractCollectable attractor;
    public float magnetTimeLeft;

    protected IEnumerator AttractTimer()
    {
        while(magnetTimeLeft > 0f)
        {
            magnetTimeLeft -= Time.deltaTime;
            yield return null;
        }

        attractor.Attract = false;
    }

    /// <summary>
    /// Only CollectableResource instances with attractable set pass this filter; any other
    /// Collectable is left alone.
    /// </summary>
    protected bool ShouldCollect(Collectable collectable)
    {
        var castedCollectable = collectable as CollectableResource;
        return castedCollectable != null && castedCollectable.attractable;
    }

    public override bool Activate(PlayerCharacter cha)
    {
        base.Activate (cha);

        attractor.Attract = true;
        attractor.AttractStopped = Deactivate;
        attractor.CollectableFilter = ShouldCollect;
        magnetTimeLeft = CalculateDuration();
        StartCoroutine(AttractTimer());
        StartFlickering(CalculateDuration());
        StartCoroutine(attractor.CollectLoop());

        return true;
    }

    public override void Refresh()
    {
        base.Refresh ();

        // Resetting magnetTimeLeft lets the running AttractTimer go on for a new full duration.
        magnetTimeLeft = CalculateDuration();
    }
}

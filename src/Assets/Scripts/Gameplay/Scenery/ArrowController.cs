using UnityEngine;

/// <summary>
/// An arrow shot at the hero. Arrows get bigger as the score grows, so their particles are
/// scaled along with the arrow before it is shot.
/// </summary>
public class ArrowController : FlyingWeapon
{
    public ParticleSystem[] trailParticles;

    protected float particleScale = 1f;

    public void SetupParticles()
    {
        float scale = transform.localScale.x;
        if (Mathf.Approximately(scale, particleScale))
        {
            return;
        }

        float change = scale / particleScale;
        UtilityFunctions.ScaleParticles(change, trailParticles);
        UtilityFunctions.ScaleParticles(change, particlesToShowOnFlight);
        UtilityFunctions.ScaleParticles(change, dyingParticles);
        particleScale = scale;
    }
}

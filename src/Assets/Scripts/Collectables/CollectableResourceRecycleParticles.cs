/*
 * A collectable resource that plays its collection particles on a pooled ParticleSystem. The
 * system is placed at the resource, played, and returned to the pool by a coroutine once it stops
 * playing. It is also stopped and returned straight away when particles are turned off or the
 * component is disabled.
 */
using UnityEngine;
using System.Collections;

public class CollectableResourceRecycleParticles : CollectableResource
{
    /// <summary>
    /// The pooled system in use; it stays set only while one is borrowed.
    /// </summary>
    protected ParticleSystem reservedParticles;

    protected override void PlayParticles(bool val)
    {
        if(val)
        {
            // StartCoroutine needs an active object, so nothing is borrowed while the resource is
            // inactive in the hierarchy.
            if(collectionParticles != null && gameObject.activeInHierarchy)
            {
                reservedParticles = ObjectPool.Get<ParticleSystem>(collectionParticles, false);
                if(reservedParticles == null)
                    return;
                // Stopping first restarts a pooled system from the beginning, even if it was
                // returned while still playing.
                reservedParticles.Stop();
                reservedParticles.transform.position = transform.position;
                reservedParticles.Play();
                StartCoroutine(ReturnParticlesWhenDone());
            }
        }
        else
        {
            if(reservedParticles != null)
            {
                reservedParticles.Stop();
                ObjectPool.Return(ref reservedParticles);
            }
        }
    }

    void OnDisable()
    {
        if(reservedParticles != null)
        {
            reservedParticles.Stop();
            ObjectPool.Return(ref reservedParticles);
        }
    }

    protected IEnumerator ReturnParticlesWhenDone()
    {
        // The null checks let the coroutine end cleanly if the field is cleared elsewhere before
        // the particles finish.
        while(reservedParticles != null && reservedParticles.isPlaying)
            yield return null;
        
        if(reservedParticles != null)
        {
            reservedParticles.Stop();
            ObjectPool.Return(ref reservedParticles);
        }
    }
}

/*
 * Base for pooled objects that track a spawned state. Respawn sets it; Despawned and ForceDespawn
 * clear it and notify DespawnListeners, and ForceDespawn also deactivates the object.
 */
using UnityEngine;

public abstract class Respawnable : MonoBehaviour {

    public delegate void ObjectDespawned(Respawnable obj);
    public event ObjectDespawned DespawnListeners;

    public bool IsSpawned
    {
        get;
        protected set;
    }

    public virtual void Respawn()
    {
        IsSpawned = true;
    }

    public virtual void Despawned()
    {
        IsSpawned = false;

        if (DespawnListeners != null)
        {
            DespawnListeners(this);
        }
    }

	public virtual void ForceDespawn()
	{
		IsSpawned = false;
		
		if (DespawnListeners != null)
		{
			DespawnListeners(this);
		}
		
		gameObject.SetActive(false);
	}
}

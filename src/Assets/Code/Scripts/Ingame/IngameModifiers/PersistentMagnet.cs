using UnityEngine;

//! This class is attached to an object that starts auto-collecting resources that fly past it.
public class PersistentMagnet : MonoBehaviour
{
    //! The attractor object that does the work.
    public AttractCollectable attractor;

    //! Unity callback.
    private void Start()
    {
        //Set the attractor's attract state to true
        this.attractor.Attract = true;
        //Set the custom filter so that it only attracts attractable resources
        this.attractor.CollectableFilter = ShouldCollect;
        StartCoroutine(this.attractor.CollectLoop());
    }

    //! Custom filter function.
    protected bool ShouldCollect(Collectable collectable)
    {
        CollectableResource collectableResource = collectable as CollectableResource;
        return collectableResource != null && collectableResource.attractable;
    }
}

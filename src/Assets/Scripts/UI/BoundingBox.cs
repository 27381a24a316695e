using UnityEngine;

/// <summary>
/// An area set by hand on an object, e.g. the space a text has to fit in or the size of a repeated element.
/// </summary>
public class BoundingBox : MonoBehaviour
{
    /// <summary>
    /// The box in the local space of the object.
    /// </summary>
    public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);

    public Bounds WorldSpaceBounds
    {
        get { return bounds.TransformBoundsWithTransform(transform); }
    }
}

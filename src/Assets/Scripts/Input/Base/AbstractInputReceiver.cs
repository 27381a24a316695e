using UnityEngine;

/// <summary>
/// Base class for input receivers which register themselves directly with an input handler, e.g. clickable world objects.
/// Unlike the HierarchialInputReceiver it has no children of its own, it only remembers where the current click is.
/// </summary>
public abstract class AbstractInputReceiver : MonoBehaviour, IInputReceiver
{
    protected bool acceptInput = true;

    public float Depth { get; set; }

    public virtual bool InputEnabled
    {
        get { return acceptInput && enabled && gameObject.activeInHierarchy; }
        set { acceptInput = value; }
    }

    /// <summary>
    /// This receiver has no children which could hold the input.
    /// </summary>
    public bool HasActiveChild
    {
        get { return false; }
    }

    public Vector2 lastClickPosition { get; protected set; }

    public Ray lastClickRay { get; protected set; }

    public abstract bool HitTest(Ray ray);

    public virtual void OnStartClick(bool clickStarted, Vector2 position, Ray ray)
    {
        lastClickPosition = position;
        lastClickRay = ray;
    }

    public virtual void OnHoldClick(Vector2 position, Ray ray)
    {
        lastClickPosition = position;
        lastClickRay = ray;
    }

    public abstract void OnEndClick(bool hit, Vector2 position, Ray ray);

    public abstract void OnMouseWheel(Ray ray, Vector2 position, float delta);

    /// <summary>
    /// Ends the current click without it counting as a hit.
    /// </summary>
    public virtual void CancelInput(Vector2 position, Ray ray)
    {
        OnEndClick(false, position, ray);
    }
}

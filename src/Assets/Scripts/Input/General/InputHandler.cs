/// <summary>
/// Generic input handler. It can be used to respond to input events from regular touch but also e.g. gesture.
/// 
/// Acts as a middleman between the input and the receivers in a hierarchical way.
/// This allows it to shield/filter input events from lower receivers and broadcast to all children.
/// </summary>

using System.Collections.Generic;
using UnityEngine;


public class InputHandler
{
    protected bool inputBegun;
    protected IInputReceiver startInputElement;    // Only needed for MouseDown/MouseDrag/MouseUp and not for OnMouseOver.

    /// <summary>
    /// Call when input click starts
    /// </summary>
    /// <param name="clickStarted"></param>
    /// <param name="ray"></param>
    /// <param name="position"></param>
    public virtual void Start(IEnumerable<IInputReceiver> inputReceivers, bool clickStarted, Ray ray, Vector2 position)
    {
        inputBegun = true;
        startInputElement = null;

        startInputElement = FindClosestElementToHitTheRay(inputReceivers, ray);

        // Only call on the input element the input received.
        if (!UtilityFunctions.IsReferenceNull(startInputElement))
        {
            startInputElement.OnStartClick(clickStarted, position, ray);
        }
    }

    /// <summary>
    /// Call during input holding.
    /// </summary>
    /// <param name="ray"></param>
    /// <param name="position"></param>
    public virtual void Update(IEnumerable<IInputReceiver> inputReceivers, Ray ray, Vector2 position)
    {
        if (inputBegun)
        {
            UpdateInput(inputReceivers, ray, position);
        }
    }

    public virtual bool DoesRayHitAnyReceiver(IEnumerable<IInputReceiver> inputReceivers, Ray ray)
    {
        foreach (IInputReceiver element in inputReceivers)
        {
            if (UtilityFunctions.IsReferenceNull(element) || !element.InputEnabled)
            {
                continue;
            }

            if (element.HitTest(ray))
            {
                return true;
            }
        }

        return false;
    }

    public virtual IInputReceiver FindClosestElementToHitTheRay(IEnumerable<IInputReceiver> inputReceivers, Ray ray)
    {
        IInputReceiver clickTarget = null;
        float closestDepth = float.PositiveInfinity;

        foreach (IInputReceiver element in inputReceivers)
        {
			if (UtilityFunctions.IsReferenceNull(element) ||
			element.InputEnabled == false)
			{
				continue;
			}

			if (element.HitTest(ray) == false)
			{
				continue;
			}

		    float distanceToCamera = Mathf.Abs(element.Depth - ray.origin.z);

            if (distanceToCamera < closestDepth)
            {
                clickTarget = element;
                closestDepth = distanceToCamera;
            }
        }

        return clickTarget;
    }

    protected void UpdateInput(IEnumerable<IInputReceiver> inputReceivers, Ray ray, Vector2 position)
    {
        if (!UtilityFunctions.IsReferenceNull(startInputElement) &&
            startInputElement.InputEnabled &&
            startInputElement.HitTest(ray))
        {
            startInputElement.OnHoldClick(position, ray);
        }
        else
        {
            IInputReceiver newStartInputElement = FindClosestElementToHitTheRay(inputReceivers, ray);

            if (!UtilityFunctions.IsReferenceNull(startInputElement))
            {
                startInputElement.OnEndClick(false, position, ray);
                startInputElement = null;
            }

            if (!UtilityFunctions.IsReferenceNull(newStartInputElement))
            {
                startInputElement = newStartInputElement;

                startInputElement.OnStartClick(false, position, ray);
                startInputElement.OnHoldClick(position, ray);
            }
        }
    }

  

    /// <summary>
    /// This method is called when input ends.
    /// </summary>
    /// <param name="position"></param>
    /// <param name="ray"></param>
    public virtual void End(Ray ray, Vector2 position)
    {
        if (inputBegun && !UtilityFunctions.IsReferenceNull(startInputElement))
        {
            startInputElement.OnEndClick(startInputElement.HitTest(ray), position, ray);
        }

        inputBegun = false;
        startInputElement = null;
    }

    /// <summary>
    /// Mouse wheel event
    /// </summary>
    /// <param name="ray"></param>
    /// <param name="position"></param>
    /// <param name="delta"></param>
    public virtual void OnMouseWheel(IEnumerable<IInputReceiver> inputReceivers, Ray ray, Vector2 position, float delta)
    {
        IInputReceiver handledBy = FindClosestElementToHitTheRay(inputReceivers, ray);

        if (handledBy != null)
            handledBy.OnMouseWheel(ray, position, delta);
    }

    /// <summary>
    /// Has a child/something to receive callbacks.
    /// </summary>
    /// <returns></returns>
    public bool HasActiveElement()
    {
        return startInputElement != null;
    }
}

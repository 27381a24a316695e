/*
 * Recognizes a swipe along swipeDir from world-space ray origins, fed through InputBegin and then
 * InputUpdate. The first movement of at least decisionLength decides whether this input is a
 * swipe. If it is, OnSwipeAction fires once when the movement reaches swipeLength inside the
 * allowed arc. IsSwipeActive stays true until the decision, and afterwards only while swiping.
 */
using System;
using UnityEngine;

public class SwipeHelper : MonoBehaviour
{
    public float swipeArc = 70.0f;
    public float swipeLength = 3.0f;
    public float decisionLength = 1.0f;
    public Vector3 swipeDir = Vector3.down;

    public bool IsSwipeActive
    {
        get
        {
            return !swipeDecisionDone || swiping;
        }
    }

    public bool WasSwipeDecisionDone
    {
        get
        {
            return swipeDecisionDone;
        }
    }

    protected bool swiping = false;
    protected bool swipeDecisionDone = false;
    protected bool swipingDone = false;

    protected Vector2 clickStartedPosition;
    protected Ray startingRay;

    protected bool clickStartedOnElement;

    public Action<Vector2, Vector2, Ray, Ray> OnSwipeAction{ get; set; }

    /// <summary>
    /// Resets all decision state, so each new input must start with this call before any
    /// InputUpdate.
    /// </summary>
    public void InputBegin(bool clickStarted, Vector2 position, Ray ray)
    {
        clickStartedOnElement = clickStarted;
        swiping = false;
        swipeDecisionDone = false;
        swipingDone = false;

        clickStartedPosition = position;
        startingRay = ray;
    }

    public void InputUpdate(Vector2 position, Ray ray)
    {
        if(!swipeDecisionDone)
        {
            //a swipe determines if a click is done during the first swipe
            ///two requirements

            //1. must be decisionLength away
            Vector3 dir = ray.origin - startingRay.origin;
            // Distance is measured between ray origins, not screen positions, so both thresholds
            // are in world units.
            if(dir.magnitude < decisionLength)
            {
                return;
            }

            //2. the swipe has to be made in a certain angle
            float angle = Vector3.Angle(swipeDir, dir);
            swipeDecisionDone = true;
            // The arc is centered on swipeDir, so each side gets half: with the default 70
            // degrees, movement within 35 degrees of straight down counts as a swipe.
            swiping = angle <= (swipeArc * 0.5f);
        }
        else
        if(swiping && !swipingDone)
        {
            Vector3 dir = ray.origin - startingRay.origin;
            if(dir.magnitude < swipeLength)
            {
                return;
            }

            float angle = Vector3.Angle(swipeDir, dir);
            // Reaching swipeLength outside the arc fires nothing and leaves swipingDone false, so
            // later updates keep checking until the direction comes back within it.
            if(angle <= (swipeArc * 0.5f))
            {
                //we have a swipe!
                swipingDone = true;

                if(OnSwipeAction != null)
                {
                    OnSwipeAction(clickStartedPosition, position, startingRay, ray);
                }
            }
        }
    }

    protected void OnDrawGizmos()
    {
    }
}

/*
 * Builds a scrolling strip along x from a starting part, pooled middle parts and an ending part.
 * TransitionIn places the starting part at the view's right edge and starts UpdateLoop, which adds
 * middle parts and drops parts that have left the view. It also starts TrackStartPart, which fires
 * TransitionDoneListeners once the starting part's edge passes the view's left side. TransitionOut
 * adds the ending part and stops additions, and EndSequence then removes what remains and
 * deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransitioningLoopingObject : MonoBehaviour
{
    public delegate void TransitionDone();
    public event TransitionDone TransitionDoneListeners;

    public Renderer startingPart;
    public Renderer endingPart;
    public Renderer middlePart;
    public Camera camToTrack;

    /// <summary>
    /// This is the x at which the next part's edge is placed; each AddPart lowers it by that part's
    /// width.
    /// </summary>
    protected float currentX;
    protected bool stopAddingParts;
    protected List<Renderer> parts = new List<Renderer>();

    private void Awake()
    {
        if (camToTrack == null)
        {
            camToTrack = Camera.main;
        }
    }

    public void TransitionIn()
    {
        gameObject.SetActive(true);
        // A ray through the right edge of the view at mid height is hit against the plane through
        // this object facing the camera, and the hit gives the starting x.
        var r = camToTrack.ViewportPointToRay(new Vector3(1, 0.5f, 0));
        var p = new Plane(-camToTrack.transform.forward, transform.position);
        float f;
        p.Raycast(r, out f);
        var pos = r.origin + (r.direction*f);
        currentX = pos.x;

        AddPart(startingPart);
        stopAddingParts = false;
        StartCoroutine(UpdateLoop());
        StartCoroutine(TrackStartPart(startingPart));
    }

    public IEnumerator TrackStartPart(Renderer part)
    {
        var pos = transform.position;

        var bounds = part.bounds;
        var x = bounds.center.x - bounds.extents.x;
        pos.x = x;

        while (true)
        {
            var vp = camToTrack.WorldToViewportPoint(pos);
            if (vp.x < 0)
            {
                break;
            }

            yield return null;
        }

        if (TransitionDoneListeners != null)
        {
            TransitionDoneListeners();
        }
    }

    public void TransitionOut()
    {
        AddPart(endingPart);
        stopAddingParts = true;
    }

    protected IEnumerator UpdateLoop()
    {
        var pos = transform.position;
        while (true)
        {
            if (stopAddingParts)
            {
                break;
            }

            RemoveOldParts();

            pos.x = currentX;
            var vp = camToTrack.WorldToViewportPoint(pos);
            if (vp.x < 1.1f)
            {
                AddPart(ObjectPool.Get<Renderer>(middlePart, false));
                pos.x = currentX;
            }

            yield return null;
        }

        StartCoroutine(EndSequence());
    }

    protected IEnumerator EndSequence()
    {
        while (parts.Count > 0)
        {
            RemoveOldParts();
            yield return null;
        }

        gameObject.SetActive(false);
    }

    protected void RemoveOldParts()
    {
        // Reads parts[0], the oldest part, so the list must not be empty; EndSequence checks Count
        // before each call.
        var part = parts[0];
        var center = part.bounds.center;
        center.x -= part.bounds.extents.x;

        if (camToTrack.WorldToViewportPoint(center).x < 0)
        {
            RemovePart();
        }
    }
    
    protected void AddPart(Renderer part)
    {
        part.gameObject.SetActive(true);
        part.transform.parent = transform;
        var bounds = part.bounds;
        // The pivot-to-center offset plus half the width is subtracted. For a part whose pivot is
        // its bounds center, this puts its max-x edge on currentX, so the next part meets its
        // min-x edge.
        var deltaV = part.transform.position - bounds.center;
        deltaV.x += bounds.extents.x;
        var v = transform.position;
        v.x = currentX;
        v = v - deltaV;
        part.transform.position = v;
        parts.Add(part);
        currentX = currentX - bounds.size.x;
    }

    protected void RemovePart()
    {
        var part = parts[0];
        parts.RemoveAt(0);
        // Start and end parts belong to the scene and are only hidden; middle parts came from
        // ObjectPool.Get and go back to the pool.
        if (part == startingPart || part == endingPart)
        {
            part.gameObject.SetActive(false);
        }
        else
        {
            ObjectPool.Return(ref part, true, null);
        }
    }
}

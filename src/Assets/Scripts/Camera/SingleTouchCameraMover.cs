/*
 * Records the latest input deltas while the camera is dragged, and when movement stops, sums them
 * into one force on the camera's Rigidbody to give a fling. SetCamera throws if the camera has no
 * Rigidbody, so the push can rely on one being present.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

// This class implements a perspective camera movement with physics.

public class SingleTouchCameraMover : BasicCameraMover
{
    public float pushForce = 50;

    /// <summary>
    /// The trail holds at most five deltas; the oldest is dropped before a new one is added.
    /// </summary>
    private readonly int MAX_TRAIL_POINTS_TO_RECORD = 5;

    private List<Vector2> moveTrail = new List<Vector2>();

    public override void SetCamera(Camera camera)
    {
        base.SetCamera(camera);

        Rigidbody body = camera.gameObject.GetComponent<Rigidbody>();

        if (body == null)
        {
            throw new ApplicationException(
                "SingleTouchCameraMover requires a camera with attached RigidBody!");
        }
    }

    public override Vector2 MoveCameraBasedOnInputDelta(Vector2 delta)
    {
        // The delta stored is the one returned by the base mover, not the raw input.
        delta = base.MoveCameraBasedOnInputDelta(delta);
        if (moveTrail.Count >= MAX_TRAIL_POINTS_TO_RECORD)
        {
            moveTrail.RemoveAt(0);
        }

        moveTrail.Add(delta);
        return delta;
    }

    public void PushCamera(Vector2 vec)
    {
        if (cameraToMove != null &&
            cameraToMove.GetComponent<Rigidbody>() != null)
        {
            // The x component of the push acts along rightAxis and the y component along upAxis.
            cameraToMove.GetComponent<Rigidbody>().AddForce(rightAxis * vec.x + upAxis * vec.y);
        }
    }

    public override void MovingStopped()
    {
        base.MovingStopped();

        PushCamera(CalculatePushVectorFromMoveTrail());

        // Clearing the trail keeps one drag's deltas out of the next fling.
        moveTrail.Clear();
    }

    /// <summary>
    /// The push is the plain sum of the recorded deltas, e.g. (1,0) and (2,1) give (3,1).
    /// </summary>
    private Vector2 CalculatePushVectorFromMoveTrail()
    {
        Vector2 pushVector = new Vector2(0, 0);

        for (int i = 0; i < moveTrail.Count; i++)
        {
            pushVector += moveTrail[i];
        }

        return pushVector;
    }
}

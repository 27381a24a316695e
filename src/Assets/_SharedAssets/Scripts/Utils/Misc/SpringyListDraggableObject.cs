/*
 * A button whose press also drags a SpringyList. A press projects the pointer ray onto a plane
 * through the button and connects the dragger there; holding moves the dragger, and releasing
 * disconnects it. Once the pointer has moved clickThreshold pixels from the press point, the press
 * counts as a scroll. From then on the button gets no further hold updates, and its end click is
 * sent as a miss, so the drag is not taken as a click. Mouse-wheel input is ignored.
 */
using System;
using UnityEngine;

public class SpringyListDraggableObject : BasicUIButton {
    public SpringyListDragger SpringyListDragger { get; set; }
    public float clickThreshold = 30f;

    protected Vector2 startPos;
    private bool scrolling;

    public override void OnStartClick(bool clickStarted, Vector2 position, Ray ray) {
        base.OnStartClick(clickStarted, position, ray);

        // The normal has only a z component, so the drag plane is parallel to XY through the
        // button, facing the ray origin.
        Vector3 planeNormal = new Vector3(0, 0, (transform.position.z - ray.origin.z));
        planeNormal.Normalize();
        Vector3 planeRayIntersetion = UtilityFunctions.GetPlaneRayIntersection(planeNormal, transform.position, ray);
        scrolling = false;
        SpringyListDragger.Connect(planeRayIntersetion);

        // Store the starting position
        startPos = position;
    }

    public override void OnHoldClick(Vector2 position, Ray ray) {
        Vector3 planeNormal = new Vector3(0, 0, (transform.position.z - ray.origin.z));
        planeNormal.Normalize();
        Vector3 planeRayIntersetion = UtilityFunctions.GetPlaneRayIntersection(planeNormal, transform.position, ray);
        SpringyListDragger.Move(planeRayIntersetion);

        // Once set, scrolling stays true until the click ends, even if the pointer comes back near
        // the start.
        if(!IsPressNonScrolling(position)) {
            scrolling = true;
        }

        if(!scrolling) {
            base.OnHoldClick(position, ray);
        }
    }

    public override void OnEndClick(bool hit, Vector2 position, Ray ray) {
        if(!scrolling) {
            base.OnEndClick(hit, position, ray);
        } else {
            // Sent as a miss at an off-screen point with an empty ray, so the base button does not
            // treat the drag as a click.
            base.OnEndClick(false, new Vector2(-10f, -10f), new Ray(Vector3.zero, Vector3.zero));
        }
        SpringyListDragger.Disconnect();
        scrolling = false;
    }

    public override void OnMouseWheel(Ray ray, Vector2 position, float delta) { }

    public bool IsPressNonScrolling(Vector2 position) {
        // Compares squared lengths. Example: threshold 30 gives 900, and a move of (20, 20) gives
        // 800, so it is still a press.
        return clickThreshold * clickThreshold > (position - startPos).sqrMagnitude;
    }
}

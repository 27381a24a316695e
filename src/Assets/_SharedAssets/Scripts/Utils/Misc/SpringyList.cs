/*
 * Turns this object into a physics-driven list that scrolls along movementAxis between its
 * starting point and listLength. InitializeSpringyList gives it a locked, gravity-free Rigidbody
 * and creates a kinematic dragger object whose SpringJoint pulls the list toward the pointer. It
 * can also create a kinematic edge-joint object that springs the list back once it passes either
 * end. Both objects are siblings of the list, switch on and off with it, and the dragger is
 * destroyed along with it. ScrollTo coroutines move the list by setting velocity toward a target
 * clamped to the allowed range.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A linear list which can be dragged and have different behaviours on dragging edges.
/// </summary>
public class SpringyList : MonoBehaviour {

    /// <summary>
    /// Normalized at setup; only a direction exactly along +x, +y or +z freezes the other two
    /// position axes.
    /// </summary>
    public Vector3 movementAxis = Vector3.up;
    /// <summary>
    /// Travel allowed from the initial position; scroll targets are clamped to the range 0 to
    /// listLength.
    /// </summary>
    public float listLength = 1.5f;
    public float dragStrength = 1200.0f;
    /// <summary>
    /// Used as the Rigidbody drag, and also as a multiplier on ScrollTo's velocity.
    /// </summary>
    public float listDrag = 10.0f;
    /// <summary>
    /// The dragger sets the edge spring to min + |distance past edge| * coeff, clamped between min
    /// and max; for example, 0.2 past the edge gives 50 + 0.2 * 500 = 150.
    /// </summary>
    public float edgeJointMaxStrength = 5000.0f;
    public float edgeJointMinStrength = 50.0f;
    public float edgeJointDistanceCoeff = 500.0f;
    public SpringyListDraggableObject[] draggableObjects = new SpringyListDraggableObject[0];
    public bool useEdgeJoint = true;

    private bool initialized = false;
    private Vector3 initialLocalPosition;
    private Vector3 lastParentPosition;
    private Vector3 initialPosition;
    /// <summary>
    /// Edge-joint active state saved by OnDisable so OnEnable can restore it.
    /// </summary>
    protected bool enableEdgeJointOnEnable = false;

    /// <summary>
    /// Gets the dragger object.
    /// </summary>
    /// <value>The dragger.</value>
    public SpringyListDragger Dragger { get; private set; }

    /// <summary>
    /// Rebuilt from initialLocalPosition only when the parent has moved, so the range follows a
    /// moving parent; with no parent, the world position captured at setup is returned.
    /// </summary>
    public Vector3 InitialPosition {
        get {
            if(transform.parent != null && lastParentPosition != transform.parent.position) {
                initialPosition = transform.parent.TransformPoint(initialLocalPosition);
                lastParentPosition = transform.parent.position;
            }
            return initialPosition;
        }
    }

    void Start() {
        InitializeSpringyList();
    }

    /// <summary>
    /// Sets up the idle dragger.
    /// </summary>
    public void InitializeSpringyList() {
        // Can be reached from Start, ScrollTo or AddDraggableObject; only the first call does the
        // setup.
        if(initialized) { return; }

        initialLocalPosition = transform.localPosition;
        initialPosition = transform.position;

        Rigidbody rb = gameObject.GetComponent<Rigidbody>();
        if(rb == null) {
            rb = gameObject.AddComponent<Rigidbody>();
        }

        bool xAxis = false, yAxis = false, zAxis = false;
        movementAxis.Normalize();
        // Approximately(1, ...) only matches positive unit axes; for (0, -1, 0) no flag is set,
        // and only rotation ends up frozen.
        if(Mathf.Approximately(1, movementAxis.x)) { xAxis = true; }
        if(Mathf.Approximately(1, movementAxis.z)) { zAxis = true; }
        if(Mathf.Approximately(1, movementAxis.y)) { yAxis = true; }

        if(OneAxisFree(xAxis, yAxis, zAxis)) {
            if(xAxis) { rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ; }
            if(yAxis) { rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ; }
            if(zAxis) { rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY; }
        }
        // OR-ed in so the axis freezes set just above are kept.
        rb.constraints |= RigidbodyConstraints.FreezeRotation;

        rb.useGravity = false;
        rb.drag = listDrag;
        rb.interpolation = RigidbodyInterpolation.Interpolate;

        // The dragger starts at the list's local position under the same parent; it is kinematic,
        // so it moves only by setting its transform, and its spring has no body until Connect
        // attaches the list.
        GameObject draggerObject = new GameObject("SpringyList dragger");
        draggerObject.transform.parent = transform.parent;
        draggerObject.transform.localPosition = transform.localPosition;
        Rigidbody draggerObjectRB = draggerObject.AddComponent<Rigidbody>();
        draggerObjectRB.isKinematic = true;

        SpringJoint draggerJoint = draggerObject.AddComponent<SpringJoint>();
        draggerJoint.spring = dragStrength;
        draggerJoint.damper = 0.0f;
        // With no damper and a maximum distance of 0, the spring pulls the list toward zero
        // separation from the dragger.
        draggerJoint.maxDistance = 0.0f;

        Dragger = draggerObject.AddComponent<SpringyListDragger>();

        if(useEdgeJoint) {
            GameObject edgeJointObject = new GameObject("SpringyList edge joint");
            edgeJointObject.transform.parent = transform.parent;
            edgeJointObject.transform.localPosition = transform.localPosition;
            Rigidbody edgeJointRB = edgeJointObject.AddComponent<Rigidbody>();
            edgeJointRB.isKinematic = true;

            SpringJoint edgeJoint = edgeJointObject.AddComponent<SpringJoint>();
            edgeJoint.connectedBody = rb;
            // A starting value only; the dragger sets the spring again from the edge strength
            // fields each frame.
            edgeJoint.spring = 50f;
            edgeJoint.damper = 0.0f;
            edgeJoint.maxDistance = 0.0f;
            // Turned off so the dragger can set connectedAnchor itself: zero at the start edge, or
            // -listLength * movementAxis at the far edge.
            edgeJoint.autoConfigureConnectedAnchor = false;

            SpringyListEdgeJoint ej = edgeJointObject.AddComponent<SpringyListEdgeJoint>();
            ej.SpringJoint = edgeJoint;
            ej.SpringyList = this;
            Dragger.EdgeJoint = ej;
        }

        Dragger.Joint = draggerJoint;
        Dragger.SpringyList = this;

        // Objects assigned in the inspector array receive the dragger here; others can be added
        // later through AddDraggableObject.
        foreach(SpringyListDraggableObject draggableObject in draggableObjects) {
            AddDraggableObject(draggableObject);
        }

        initialized = true;
    }

    /// <summary>
    /// True when exactly one flag is set.
    /// </summary>
    private bool OneAxisFree(bool xFree, bool yFree, bool zFree) {
        if(xFree && !yFree && !zFree) { return true; }
        if(!xFree && yFree && !zFree) { return true; }
        if(!xFree && !yFree && zFree) { return true; }
        return false;
    }

    public IEnumerator ScrollTo(Vector3 toLocal, float time, bool stopOnJointActivate = true) {
        float dist = (toLocal - transform.localPosition).magnitude;
        // The speed that covers the distance in the given time; the floor avoids division by zero.
        // Example: distance 1.5 over 0.5 seconds gives speed 3, used as speed, min and max.
        float speed = dist / Mathf.Max(time, 0.00001f);

        yield return StartCoroutine(ScrollTo(toLocal, speed, speed, speed, stopOnJointActivate));
    }

    public IEnumerator ScrollTo(Vector3 toLocal, float speed, float minSpeed, float maxSpeed, bool stopOnJointActivate = true) {
        if(GetComponent<Rigidbody>() == null) {
            InitializeSpringyList();
        }
        Rigidbody rb = GetComponent<Rigidbody>();
        bool scrolling = true;

        // Keeps only the part of the target along the axis, then clamps its offset from the start
        // to the range 0 to listLength. Example: axis up with listLength 1.5 and a target 2 above
        // the start gives 1.5.
        toLocal = transform.localPosition + Vector3.Dot(toLocal - transform.localPosition, movementAxis) * movementAxis;
        float ratio = Vector3.Dot(toLocal - initialLocalPosition, movementAxis);
        ratio = Mathf.Clamp(ratio, 0, listLength);
        toLocal = initialLocalPosition + movementAxis * ratio;

        // Kept so that passing the target, which reverses dir against it, can be detected.
        Vector3 originalDir = toLocal - transform.localPosition;
        Vector3 previousPosition = transform.position;

        while(scrolling) {
            Vector3 dir = toLocal - transform.localPosition;
            if(Dragger != null) {
                SpringJoint j = Dragger.Joint;
                SpringyListEdgeJoint ej = Dragger.EdgeJoint;
                // Leaves without snapping if the user has grabbed the list (the dragger joint is
                // connected) and stopOnJointActivate is set, or if an active edge joint is
                // stopping the list at the edge the motion heads toward.
                if((j != null && j.connectedBody != null && stopOnJointActivate) ||
                    (ej != null && ej.gameObject.activeSelf &&
                    ((ej.StopListAtBottomEdge && Vector3.Dot(dir, movementAxis) > 0) ||
                     (ej.StopListAtTopEdge && Vector3.Dot(dir, movementAxis) < 0)))) {
                    yield break;
                }
            }
            float magn = dir.magnitude;
            // Stops once the target is passed or is within 0.001.
            if(Vector3.Dot(originalDir, dir) < 0 || magn < 0.001f) {
                scrolling = false;
            } else {
                dir /= magn;
                // Speed is distance times speed, capped at maxSpeed, then multiplied by drag.
                // Example: distance 1.5, speed 3, max 3 and drag 10 give a velocity of 30.
                rb.velocity = dir * Mathf.Min(maxSpeed, magn * speed) * rb.drag;
                yield return new WaitForFixedUpdate();

                // A physics step with no movement means the list is blocked, so the loop ends and
                // the list snaps to the target.
                if(transform.position == previousPosition) {
                    scrolling = false;
                }
                previousPosition = transform.position;
            }
        }
        // Reached only when the loop ends without yield break; the final position is set exactly
        // and the motion stops.
        transform.localPosition = toLocal;
        rb.velocity = Vector3.zero;
    }

    /// <summary>
    /// Re-enables the dragger and restores the edge joint's state.
    /// </summary>
    protected virtual void OnEnable() {
        // If this has ever been setup
        if(Dragger == null) { return; }
        if(Dragger.EdgeJoint != null) {
            Dragger.EdgeJoint.gameObject.SetActive(enableEdgeJointOnEnable);
        }
        Dragger.gameObject.SetActive(true);
    }

    /// <summary>
    /// Disables the dragger and remembers the edge joint's state.
    /// </summary>
    protected virtual void OnDisable() {
        // If this has ever been setup
        if(Dragger == null) { return; }
        if(Dragger.EdgeJoint != null) {
            // Saves whether the edge joint was active before turning it off along with the
            // dragger.
            enableEdgeJointOnEnable = Dragger.EdgeJoint.gameObject.activeSelf;
            Dragger.EdgeJoint.gameObject.SetActive(false);
        }
        Dragger.gameObject.SetActive(false);
    }

    /// <summary>
    /// Prepares to be destroyed.
    /// </summary>
    protected virtual void OnDestroy() {
        if(Dragger == null) { return; }
        if(Dragger.EdgeJoint != null) {
            // Only the dragger object is destroyed here; the edge-joint object is turned back on.
            Dragger.EdgeJoint.gameObject.SetActive(true);
        }
        // object has its dragger now destroyed
        Destroy(Dragger.gameObject);
    }

    /// <summary>
    /// Sets the list up if needed, so the object always receives a non-null dragger.
    /// </summary>
    public void AddDraggableObject(SpringyListDraggableObject obj) {
        if(Dragger == null) { InitializeSpringyList(); }
        obj.SpringyListDragger = Dragger;
    }

    /// <summary>
    /// Sets both objects to the same state, without using the state saved by OnDisable.
    /// </summary>
    public void SetEnabled(bool val) {
        if(Dragger == null) { return; }
        if(Dragger.EdgeJoint != null) {
            Dragger.EdgeJoint.gameObject.SetActive(val);
        }
        Dragger.gameObject.SetActive(val);
    }

    /// <summary>
    /// Gets the distance (along the movement axis) that the object moved.
    /// </summary>
    /// <returns>The movement distance.</returns>
    public float GetMovementDistance() {
        // Signed distance of the Rigidbody from InitialPosition along the axis: 0 at the start,
        // listLength at the far end, negative before the start.
        return Vector3.Dot(GetComponent<Rigidbody>().position - InitialPosition, movementAxis);
    }
}

/*
 * Test movers that shuttle back and forth along their forward axis: TestMover sets its target's
 * velocity directly, while TestMoverAvoider gives a CollisionAvoidanceSensor a preferred velocity
 * toward a destination.
 */
using UnityEngine;

public class TestMover : MonoBehaviour
{

    public CollisionAvoidanceObject target;
    protected Vector3 startPos;

    public float distanceToMove = 70.0f;
    public float speed = 8.0f;

    protected virtual void Awake()
    {
        startPos = transform.position;
        target.CurrentVelocity = CollisionAvoidanceObject.FromVector3(transform.forward) * speed;
        target.Radius = 1.0f;
    }

    protected virtual void Update()
    {
        // Comparing squared lengths avoids a square root: with the defaults, a value past 4900
        // means the mover is more than 70 units from startPos.
        if (distanceToMove*distanceToMove < (startPos - transform.position).sqrMagnitude)
        {
            startPos = transform.position;
            target.CurrentVelocity = -target.CurrentVelocity;
        }
    }
}

public class TestMoverAvoider : TestMover
{
    private CollisionAvoidanceSensor sensor;
	private Vector3 destination;

    /// <summary>
    /// Replaces the base Awake, so no CurrentVelocity is set here; target must be a
    /// CollisionAvoidanceSensor, because the as-cast yields null otherwise.
    /// </summary>
    protected override void Awake()
    {
        startPos = transform.position;

        sensor = (target as CollisionAvoidanceSensor);

        sensor.MaxSpeed = speed;
        sensor.PreferredVelocity = CollisionAvoidanceObject.FromVector3(transform.forward) * speed;
		target.Radius = 0.5f;
	    destination = startPos + distanceToMove*transform.forward;
    }

    protected override void Update()
    {
        sensor.PreferredVelocity = CollisionAvoidanceObject.FromVector3((destination - transform.position).normalized*speed);

        if (distanceToMove*distanceToMove < (startPos - transform.position).sqrMagnitude)
        {
	        // Swapping the endpoints sends it back, and the distance is then measured from the
	        // point it just reached.
	        var temp = destination;
	        destination = startPos;
	        startPos = temp;
	        sensor.PreferredVelocity = -sensor.PreferredVelocity;
        }
    }
}

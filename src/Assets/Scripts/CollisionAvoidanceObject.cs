using UnityEngine;

/// <summary>
/// An object that moves on the ground plane (x, z) with a velocity and takes up a circle of
/// the given radius. Other objects (CollisionAvoidanceSensor) steer around it.
/// </summary>
public class CollisionAvoidanceObject : MonoBehaviour
{
	public float radius = 1.0f;

	protected Rigidbody body;

	public Vector2 CurrentVelocity { get; set; }

	public float Radius
	{
		get { return radius; }
		set { radius = value; }
	}

	public Vector2 Position
	{
		get { return FromVector3(transform.position); }
	}

	public static Vector2 FromVector3(Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}

	protected virtual void Start()
	{
		body = GetComponent<Rigidbody>();
	}

	protected virtual void FixedUpdate()
	{
		var velocity = new Vector3(CurrentVelocity.x, 0.0f, CurrentVelocity.y);

		if (body != null && !body.isKinematic)
		{
			velocity.y = body.velocity.y;
			body.velocity = velocity;
		}
		else
		{
			transform.position += velocity * Time.fixedDeltaTime;
		}
	}
}

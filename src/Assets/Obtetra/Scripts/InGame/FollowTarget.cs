/*
 * Moves this transform toward the target's local position plus an offset and an optional sine bob.
 * It also turns toward the direction of travel, up to maxTurnAngle degrees. A missing target or
 * Disabled stops all updates.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour {

	public Transform followTarget;
	public Vector3 offset;

    public Vector3 animationOffset;
    public float animationSpeed;

    protected float currentState;
    protected float currentAngle;

    public Vector3 AnimationOffset
    {
        get;
        set;
    }

	public float maxTurnAngle = 30f;
	public float turnSpeed = 1f;
	
	public Vector2 relativeSpeed = new Vector2(10.0f, 10.0f);

    /// <summary>
    /// Added to z only in the first frame that updates, then cleared.
    /// </summary>
    private float zMorphed = 0.3f;

    void Update()
    {
		if (followTarget == null || Disabled) return;

        Vector3 animationModifier = Vector3.zero;
        if (animationSpeed > 0)
        {
            currentState += animationSpeed * Time.deltaTime;
            // The bob uses the AnimationOffset property, scaled by the sine of the accumulated
            // phase.
            animationModifier = Mathf.Sin(currentState) * AnimationOffset;
        }

		Vector3 targetPos = followTarget.transform.localPosition + offset + animationModifier;
		
		Vector3 dir = (targetPos - transform.localPosition).normalized;
		
		float angle = Vector3.Angle(dir, Vector3.left) ;
		angle = Mathf.Min(maxTurnAngle, angle);
		
		// Vector3.Angle is unsigned, so the sign of the cross product against back decides the
		// turn direction.
		angle *= Mathf.Sign( Vector3.Dot( Vector3.Cross(dir, Vector3.left), Vector3.back ) );
		
		// Turns toward the clamped angle at turnSpeed times the frame time.
		transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.AngleAxis(angle, Vector3.forward), Time.deltaTime*turnSpeed);

		// The step size is equal to speed times frame time.
		transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, targetPos.x, relativeSpeed.x), Mathf.Lerp(transform.localPosition.y, targetPos.y, relativeSpeed.y), followTarget.transform.localPosition.z + zMorphed);
        
        if(zMorphed != 0)
        {
            zMorphed = 0;
        }
    }
    
	public bool Disabled 
	{
		get; set;
	}
    
	void OnDrawGizmos()
	{
		if (followTarget == null) return;
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(followTarget.transform.position + offset, 0.1f);
	}
}

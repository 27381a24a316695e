using UnityEngine;

public class PlayerTarget : MonoBehaviour 
{
	public Vector3 direction = Vector3.left; // In most cases, the direction should be -1 or Vector3.left.
	public Transform targetTransform;
	
	protected float speed;
	protected bool overridden = false;
	protected float additionalSpeed = 0f;
	
	public bool Paused { get; set; }

	public float CurrentRunSpeed { get; set; }
	public float CurrentRunSpeedInSeconds
	{
		get { return CurrentRunSpeed / Time.fixedDeltaTime; } 
	}
	
	public float CurrentActualMoveSpeed
	{
		get { return speed; }	
	}
	
	/// <summary>
	/// Gets the current move speed in seconds.
	/// </summary>
	/// <value>The current move speed in seconds.</value>
	public float CurrentActualMoveSpeedInSeconds
	{
		get { return CurrentActualMoveSpeed / Time.fixedDeltaTime; }	
	}
	
	public Vector3 GetTargetPosition()
	{
		return targetTransform.position;
	}
	
	public void SetTargetPositionX(float x)
	{
		Vector3 currentTargetPosition = transform.position;
		
		currentTargetPosition.x = x;
		
		transform.position = currentTargetPosition;
	}
	
	/// <summary>
	/// Adds a temporary speed modifier
	/// </summary>
	/// <param name="speedAdditionInSeconds">Speed addition in seconds.</param>
	public void AddTemporarySpeedModifier(float speedAdditionInSeconds)
	{
		additionalSpeed += speedAdditionInSeconds;
		overridden = !Mathf.Approximately(additionalSpeed, 0f);
		if(!overridden) return;
		float moveSpeed = (CurrentRunSpeedInSeconds + additionalSpeed);
		speed = moveSpeed * Time.fixedDeltaTime;
	}
	
	public void SetTemporarySpeedModifier(float speedAdditionInSeconds)
	{
		AddTemporarySpeedModifier(speedAdditionInSeconds - GetTemporarySpeedModifier());
	}
	
	public float GetTemporarySpeedModifier()
	{
		return additionalSpeed;
	}
	
	void Awake()
	{
		if(targetTransform == null)
		{
			targetTransform = transform;
		}
		
		Paused = true;
	}
	
	void FixedUpdate () 
	{
		if(Paused) 
		{
			return;
		}

		// If further speed is not overridden, update to max speed.
		if(!overridden) {
		    speed = CurrentRunSpeed;
        }

		// The step size is equal to speed times frame time.
		transform.position += this.direction * this.speed;
	}
}

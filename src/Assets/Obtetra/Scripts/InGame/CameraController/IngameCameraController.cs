/*
 * Moves the camera rig to follow a player target. After running starts, it waits half a second and
 * eases the rig to the target over one second. It then enables per-frame following in LateUpdate.
 * The followed point adds a fixed offset plus an offset scaled by how far the camera aspect is
 * from 1.
 */
using UnityEngine;
using System.Collections;

public class IngameCameraController : MonoBehaviour
{
	
	public Vector3 direction = Vector3.left; // In most cases, the direction should be -1 or Vector3.left.
	public Vector3 offset = new Vector3(-1.0f, 0.0f, 0.0f);
	public CameraShakeController shakeController;
	public float rubberbandStrength = 4.0f;
	
	public PlayerTarget target;
	
	public Vector3 aspectRatioOffset = Vector3.zero;
	
	public Transform moveTransform;
	
	void Start()
	{
		SceneSingletonRequireExisting<IngameController>.Instance.RunningStartedListeners += RunningStarted;	
	} 
	
	public void RunningStarted()
	{
		// Unsubscribes itself so the start sequence runs only once.
		SceneSingletonRequireExisting<IngameController>.Instance.RunningStartedListeners -= RunningStarted;
		StartCoroutine(StartDelay());
	}
	
	IEnumerator StartDelay()
	{
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine(StartingSequence(1f));
		FollowTarget(true);
	}
	
	protected Vector3 GetTargetPosition()
	{
		// Example: with aspectRatioOffset (1,0,0) and aspect 16/9, about 0.78 is added on x. A
		// square view adds nothing.
		return target.transform.position+aspectRatioOffset*(Camera.main.aspect-1)+offset;
	}
	
	IEnumerator StartingSequence(float time)
	{
		Vector3 startingPosition = moveTransform.position;
		float t = 0;
		float addition = 1f/time;
		while(t <= 1f)
		{
			float smoothT = Mathf.SmoothStep(0f, 1f, t);
			// SmoothStep eases both ends of the blend. The target position is re-read each frame,
			// so a moving player is tracked.
			Vector3 currentPos = startingPosition*(1f-smoothT) + smoothT*GetTargetPosition();
			moveTransform.position = currentPos;
			
			
			
			t += Time.deltaTime*addition;
			yield return null;
		}
	}
	
	//endofgame
	Vector3 currentForce;
	IEnumerator EndingSequence(float time)
	{
		float t = 0;
		float addition = 1f/time;
		currentForce = target.CurrentActualMoveSpeed*direction;
		while(t <= 1f)
		{
			moveTransform.position += currentForce*(1.0f-t);
			t += addition*Time.deltaTime;
			yield return null;
		}
	}
	
	public void FollowTarget(bool val)
	{
		controllerActive = val;
	}
	
	private bool controllerActive = false;
	
	// Update is called once per frame
	float lastTime = 0;
	void LateUpdate ()
	{
		// Uses real time since the last LateUpdate, so following ignores Time.timeScale.
		float deltaTime = Time.realtimeSinceStartup-lastTime;
		
		if(controllerActive)
		{
			Vector3 newPosition = GetTargetPosition();
			
			// The lerp factor is deltaTime*rubberbandStrength. At 60 fps and strength 4, the rig
			// closes about 6.7% of the gap each frame.
			moveTransform.position = Vector3.Lerp(moveTransform.position, newPosition, deltaTime*rubberbandStrength);
		}
		
		lastTime = Time.realtimeSinceStartup;
	}
}

/*
 * Pins this indicator to the right screen edge, at the target's clamped height, while the target
 * is off screen. Once the target enters the view, the indicator can be hidden.
 */
using UnityEngine;

public class ScreenBorderIndicator : MonoBehaviour
{
	public Camera cam;
	public Transform target;
	
	protected bool hasPassed;
	public bool dontShowAfterHidden = true;
	
	public GameObject visuals;
	
	void Start () 
	{
		Reset();
	}
	
	public void Reset()
	{
		if(cam == null) cam = Camera.main;	
		if(visuals == null) visuals = gameObject;
		hasPassed = false;
		visuals.SetActive(true);
	}
	
	void LateUpdate () 
	{
		Vector3 viewportPos =  cam.WorldToViewportPoint(target.position);
		
		// Inside means viewport x and y are strictly between 0 and 1. After that, hasPassed stops
		// all further repositioning.
		if( Mathf.Abs(viewportPos.x - 0.5f) < 0.5f && Mathf.Abs(viewportPos.y - 0.5f) < 0.5f)
		{
			hasPassed = true;
			if(dontShowAfterHidden) visuals.SetActive(false);
			return;
		}
		
		if(hasPassed) return;
		
		Vector3 clampedViewportPos = viewportPos;
		clampedViewportPos.y = Mathf.Clamp(clampedViewportPos.y, 0f, 1f);
		clampedViewportPos.x = 1.0f;
		
		if(!visuals.activeSelf && !dontShowAfterHidden) visuals.SetActive(true);	
		
		Vector3 clampPos = cam.ViewportToWorldPoint(clampedViewportPos);
		
		transform.position = clampPos;
	}
}

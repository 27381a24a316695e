/*
 * Shows a game object and keeps it visible until only timeToStartFlickering seconds remain. It
 * then toggles the object on and off ever faster, and leaves it visible at the end. StartFlicker
 * starts the coroutine by name, so StopFlicker can stop it by the same name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlickerGameObjects : MonoBehaviour 
{
	public float timeToStartFlickering = 4f;
	public float flickerSpeed = 2f;
	public float flickerSpeedRatio = 1.2f;
	protected float originalFlickeringTime;
	protected float flickeringTimeRemaining;
	protected GameObject gameObjectToFlicker;
	
	
	public void StartFlicker(float time = 0f, GameObject gameObject = null)
	{
		originalFlickeringTime = time;
		gameObjectToFlicker = gameObject;
		StartCoroutine("Flicker");
	}
	
	public void StopFlicker(float time = 0f, GameObject gameObject = null)
	{
		originalFlickeringTime = time;
		gameObjectToFlicker = gameObject;
		StopCoroutine("Flicker");
	}
	
	public IEnumerator Flicker()
	{
		float time = originalFlickeringTime;
		flickeringTimeRemaining = originalFlickeringTime;
		
		while(flickeringTimeRemaining > 0f)
		{
			float speed = flickerSpeed;
			float speedRatio = flickerSpeedRatio;
			
			if(gameObjectToFlicker == null) yield break;
			
			gameObjectToFlicker.SetActive(true);
			
			if(flickeringTimeRemaining > timeToStartFlickering)
			{
				// Waits out the steady part: for time 10 and timeToStartFlickering 4, this waits 6
				// seconds and then flickers for the last 4.
				float diff = time - timeToStartFlickering;
				
				yield return new WaitForSeconds(diff);
	
				flickeringTimeRemaining = timeToStartFlickering;
			}
			
			bool show = true;
			float currentState = 0;
			
			while(flickeringTimeRemaining >= 0f && flickeringTimeRemaining <= timeToStartFlickering)
			{
				currentState += speed * Time.deltaTime;
				if(gameObjectToFlicker == null) yield break;
				if(currentState >= 1f)
				{
					currentState = 0;
					// Each toggle multiplies speed by speedRatio. With speed 2 and ratio 1.2, the
					// intervals shrink from 0.5 s to about 0.42 s, then 0.35 s, and so on.
					speed *= speedRatio;
					
					show = !show;
					gameObjectToFlicker.SetActive(show);
				}
				
				flickeringTimeRemaining -= Time.deltaTime;
				yield return null;
			}
			
			if(gameObjectToFlicker == null) yield break;
			gameObjectToFlicker.SetActive(true);
		}
	}
}

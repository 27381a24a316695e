/*
 * Base for timed powerups whose visuals blink before they run out. StartFlickering puts a
 * ManualCoroutineUpdater on the object, created the first time, and starts Flicker on it. Update
 * then advances that coroutine every frame. Flicker shows every object, waits until
 * timeToStartFlickering seconds are left, then toggles the objects faster and faster until time
 * runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FlickeringPowerup : Powerup
{
    /// <summary>
    /// Seconds before the end at which blinking begins.
    /// </summary>
    public float timeToStartFlickering = 4f;
    /// <summary>
    /// Toggles per second at the start; each toggle multiplies this by flickerSpeedRatio.
    /// </summary>
    public float flickerSpeed = 2f;
    public float flickerSpeedRatio = 1.2f;
    public GameObject[] objectsToFlicker;

    /// <summary>
    /// The duration last passed to StartFlickering; Refresh starts again from it.
    /// </summary>
    protected float originalFlickeringTime;
    protected float flickeringTimeRemaining;

    protected ManualCoroutineUpdater flickerAnimationHandler;

    public void StartFlickering(float time)
    {
        if(flickerAnimationHandler == null)
            flickerAnimationHandler = gameObject.AddComponent<ManualCoroutineUpdater>();
        originalFlickeringTime = time;
        flickerAnimationHandler.StartManualCoroutine(Flicker(time));
    }

    protected virtual void Update()
    {
        // Update advances the manual coroutine; StartFlickering is where the handler is created.
        flickerAnimationHandler.UpdateCoroutine();
    }


    protected IEnumerator Flicker(float time)
    {
        flickeringTimeRemaining = originalFlickeringTime;
        while(flickeringTimeRemaining > 0f)
        {
            float speed = flickerSpeed;
            float speedRatio = flickerSpeedRatio;

            foreach (var o in objectsToFlicker)
            {
                o.SetActive(true);
            }

            if(objectsToFlicker == null)
                yield break;
            // With time 10 and timeToStartFlickering 4, this waits 6 seconds. It then sets the
            // remaining time to 4 for the blinking phase.
            if(flickeringTimeRemaining > timeToStartFlickering)
            {
                float diff = time - timeToStartFlickering;
                yield return ManualCoroutineUpdater.WaitForSeconds(diff);
                flickeringTimeRemaining = timeToStartFlickering;
            }

            bool show = true;
            float currentState = 0f;
            while(flickeringTimeRemaining > 0f && flickeringTimeRemaining <= timeToStartFlickering)
            {
                currentState += speed * Time.deltaTime;
                // At speed 2 the first toggle comes after about 0.5 seconds. The speed then
                // becomes 2.4, so the next toggle comes after about 0.42 seconds, and each later
                // gap keeps shrinking.
                if(currentState >= 1f)
                {
                    currentState = 0f;
                    speed *= speedRatio;
                    show = !show;
                    foreach (var o in objectsToFlicker)
                    {
                        o.SetActive(show);
                    }
                }
                flickeringTimeRemaining -= Time.deltaTime;
                yield return null;
            }
        }
    }

    public override void Refresh()
    {
        StartFlickering(originalFlickeringTime);
    }
}

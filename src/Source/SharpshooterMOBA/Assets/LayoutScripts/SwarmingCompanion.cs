/*
 * Moves an object, by local position, from one random target to the next around localCenter for as
 * long as circling is enabled. StopCircling only clears the flag, so the current leg still
 * finishes before the coroutine ends.
 */
using System.Collections;
using UnityEngine;

public class SwarmingCompanion : MonoBehaviour
{
    public float maxRadiusFromTarget = 2f;
    public float depthVariation = 0.3f;
    public float speed = 1f;
    public Vector3 localCenter;

    protected bool shouldCircleAroundOrigo;

    public virtual void StartCirclingAroundLocalCenter(float ratio)
    {
        shouldCircleAroundOrigo = true;
        StartCoroutine(CircleAroundTarget());

        var anim = GetComponent<Animation>();
        // When an animation is already playing, every state in it is set to the given ratio as
        // normalized time.
        if(anim && anim.isPlaying) {
	        foreach (AnimationState state in anim) {
				state.normalizedTime = ratio;
	        }
        }
    }

    public void StopCircling()
    {
        shouldCircleAroundOrigo = false;
    }

    protected virtual IEnumerator CircleAroundTarget()
    {
        while (shouldCircleAroundOrigo)
        {
            // Scales a random point inside the unit sphere to a flattened shape, with radius
            // maxRadiusFromTarget in x and y and depthVariation in z.
            Vector3 nextLocalPosition = Random.insideUnitSphere;
            nextLocalPosition.x *= maxRadiusFromTarget;
            nextLocalPosition.y *= maxRadiusFromTarget;
            nextLocalPosition.z *= depthVariation;
            nextLocalPosition += localCenter;

            var startingPosition = transform.localPosition;

            float t = 0.0f;
            // Gives each leg a constant rate. For example, speed 1 over a 2-unit leg gives 0.5 per
            // second, so the leg takes two seconds.
            float addition = speed / (startingPosition - nextLocalPosition).magnitude;

            bool done = false;            
            while (!done)
            {
                t += addition * Time.deltaTime;
                // SmoothStep eases the start and end of each leg and clamps t, so a t that
                // overshoots still lands exactly on the target.
                var smoothT = Mathf.SmoothStep(0f, 1f, t);
                if (t >= 1.0f)
                {
                    done = true;
                    t = 1.0f;
                }
                transform.localPosition = startingPosition * (1f - smoothT) + smoothT * nextLocalPosition;
                yield return null;
            }
        }
    }
}

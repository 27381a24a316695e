/*
 * Plays a legacy Animation by advancing each enabled state by hand from real time and sampling
 * every frame, so progress does not depend on Time.timeScale. The samplingActive flag keeps a
 * single sampling coroutine running across repeated PlayAnimation calls.
 */
using UnityEngine;
using System.Collections;

public class PlayAnimationManually : MonoBehaviour
{
    public Animation target;
    public AnimationClip animationToPlayAutomatically;

    protected bool samplingActive;
    protected float lastFrameTime = -1.0f;

    private void Awake()
    {
        // An Animation component on this GameObject overrides the inspector target. With no
        // component and no target, target stays null.
        if (target == null || GetComponent<Animation>() != null)
        {
            target = GetComponent<Animation>();
        }
    }

	private void OnEnable ()
	{
        samplingActive = false;
        lastFrameTime = -1.0f;

        if (animationToPlayAutomatically != null)
        {
            PlayAnimation(animationToPlayAutomatically);
        }
	}

    public void PlayAnimation(AnimationClip anim)
    {
        target.Play(anim.name);

        if (!samplingActive)
        {
            StartCoroutine(SampleAnimation());
        }
    }

    public bool IsPlaying
    {
        get
        {
            return target.isPlaying;
        }
    }

    protected IEnumerator SampleAnimation()
    {
        samplingActive = true;

        while(target.isPlaying)
        {
            // The first tick advances by 0 because lastFrameTime is -1. For example, ticks at
            // 10.00s and 10.05s advance each state by speed*0.05.
            float timePassed = lastFrameTime < 0.0f ? 0.0f : Time.realtimeSinceStartup - lastFrameTime;
            lastFrameTime = Time.realtimeSinceStartup;

            foreach(AnimationState animState in target)
            {
                if (!animState.enabled) continue;

                animState.time += animState.speed * timePassed;
            }

            target.Sample();
            yield return null;
        }

        // Resetting lets the next PlayAnimation start a fresh coroutine with a zero first step.
        lastFrameTime = -1f;
        samplingActive = false;
    }
}

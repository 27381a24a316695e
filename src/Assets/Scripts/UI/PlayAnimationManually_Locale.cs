/*
 * Uses the same manual real-time sampling as PlayAnimationManually. On enable it hides every
 * child, picks the Chinese or English clip from the active language and shows the matching
 * children: the first four for Chinese, the fifth otherwise.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.Localization;

public class PlayAnimationManually_Locale : MonoBehaviour
{
    public Animation target;
    public GameObject[] childs;

    public AnimationClip animationToPlayAutomatically_zh;
    public AnimationClip animationToPlayAutomatically_en;

    protected bool samplingActive;
    protected float lastFrameTime = -1.0f;

    private void Awake()
    {
        if (target == null || GetComponent<Animation>() != null)
        {
            target = GetComponent<Animation>();
        }
    }

    private void OnEnable()
    {
        samplingActive = false;
        lastFrameTime = -1.0f;

        // childs must hold at least five entries (indices 0 to 4), or the activation below throws.
        HiddenAllChilds();
        AnimationClip anim = null;
        // Only the enum names ChineseTraditional and ChineseSimplified select the _zh clip; every
        // other language gets the _en clip.
        string language = Localization.ActiveLanguage.ToString();
        if (language.Equals("ChineseTraditional") || language.Equals("ChineseSimplified"))
        {
            anim = animationToPlayAutomatically_zh;
            childs[0].SetActive(true);
            childs[1].SetActive(true);
            childs[2].SetActive(true);
            childs[3].SetActive(true);
        }
        else
        {
            anim = animationToPlayAutomatically_en;
            childs[4].SetActive(true);
        }

        if (anim != null)
        {
            PlayAnimation(anim);
        }
    }

    /// <summary>
    /// Deactivates every child so that only the language-specific set chosen in OnEnable stays
    /// visible.
    /// </summary>
    private void HiddenAllChilds()
    {
        if (childs.Length > 0)
        {
            foreach (GameObject gameObj in childs)
            {
                gameObj.SetActive(false);
            }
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

        while (target.isPlaying)
        {
            // Takes the real time elapsed since the previous tick, or zero on the first tick, and
            // scales it by each enabled state's speed.
            float timePassed = lastFrameTime < 0.0f ? 0.0f : Time.realtimeSinceStartup - lastFrameTime;
            lastFrameTime = Time.realtimeSinceStartup;

            foreach (AnimationState animState in target)
            {
                if (!animState.enabled) continue;

                animState.time += animState.speed * timePassed;
            }

            target.Sample();
            yield return null;
        }

        lastFrameTime = -1f;
        samplingActive = false;
    }
}

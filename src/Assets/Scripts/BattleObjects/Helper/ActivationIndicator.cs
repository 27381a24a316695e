/*
 * Shows one of several indicator objects chosen by a 0 to 1 progress value, optionally replaying
 * an animation on every update. Awake falls back to the Animation on this object if none is
 * assigned.
 */
using UnityEngine;


public class ActivationIndicator : MonoBehaviour
{
    public GameObject[] indicators;
    public Animation animTarget;
    public AnimationClip clip;
    
    private GameObject previous;
    
    private void Awake()
    {
        if(animTarget == null)
        {
            animTarget = GetComponent<Animation>();
        }
    }
    
    public void UpdateState(float t, bool playAnimation = true)
    {
        if(indicators == null || indicators.Length == 0)
        {
            return;
        }
        if(playAnimation && animTarget != null && clip != null)
        {
            animTarget.Play(clip.name);
        }
        t = Mathf.Clamp01(t);
        // Values are clamped first. With four indicators, t = 0.5 gives floor(1.5) = 1, and only t
        // = 1 reaches index 3.
        int state = Mathf.FloorToInt((indicators.Length - 1) * t);
        GameObject current = indicators[state];
        // When the choice is unchanged nothing is toggled, though the animation has already been
        // played above.
        if(current == previous)
        {
            return;
        }
        if(previous != null)
        {
            previous.SetActive(false);
        }
        previous = current;
        current.SetActive(true);
    }
}

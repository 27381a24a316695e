using System.Collections;
using UnityEngine;

/// <summary>
/// Executes a fill animation on a clipped image. The piece of clip art in the mask will become larger
/// as the ratio increases.
/// 
/// How to setup:
/// 
/// Layout:
/// (Object hierarchy is indented)
/// 
///  - ItemMask (mask object using Unity masking)
///      - Color mask material object (defines the mask)
///          Shader: Monsuuu/Mask.MaskedSprite
///      - Art behind mask (the part that is scaled)
///      
/// Masking shader:
/// The art used for scaling should be marked in the Dynamic category with its Clip Art name.
/// The art used for the mask should be marked in the Dynamic category with Shader type: Masked
/// The item binder should be set to use the Masked shader variant.
/// 
/// IconsList should have the icon named according to the clip art with the ItemMask as its parent
/// transform.
/// 
/// IconsList should have the icon with the same name setup with any IconBinder (eg. Immitate color).
/// </summary>
public class ScalingFillBar : MonoBehaviour
{
	// Used for setting masked material values. Can be null.
    public Renderer maskedRenderer;                      
    // The object containing the animation to use for changing the scaling amounts. Can be null.									
    [AllowedAsNullInInspector]
    public Animation scaleAnimationTarget;
    // The animation to modify for scaling. Can be null.
    [AllowedAsNullInInspector]
    public AnimationClip scaleAnimation;
                                    
    // Audio effects that are looped while transitioning. Can be null.
    [AllowedAsNullInInspector]
    public AudioClip fillAudio;
    [AllowedAsNullInInspector]
    public AudioClip drainAudio;
                       
    // Ratio of progress [0..1], for panel to start from.
    public float startingRatio = 0f;            

    // How fast to animate a single value transition while the animation is playing. 1.0 means a full transition
    // from 0 to 1 occurs in one second.
    public float animationSpeed = 0.5f;

    // How fast to animate a single value transition on first fill. 1.0 means a full transition
    // from 0 to 1 occurs in one second.
    public float initialAnimationSpeed = 0.5f;

    // The direction for the filling to occur in.
    public Vector2 fillUpDirection = Vector2.up;

    // The current ratio.
	protected float currentRatio;

    // The animation state for the animation component.
    protected AnimationState currentAnimationState;

    // The masked material to be animated.
    protected Material currentAnimationMaterial;

    // If we already have completed the first (initial) animation.
    protected bool initialAnimationDone;

    // The current audio source that is playing.
    protected AudioSource currentAudioSource;

    // Where are we tweening to?
    protected float currentToRatio;

    private void Awake()
    {
        currentRatio = startingRatio;

        fillUpDirection.Normalize();
    }

    /// <summary>
    /// Animates from the current fill ratio to a new one.
    /// </summary>
    /// <param name="ratio">to animate to [0..1]</param>
    public void AnimateToRatio(float ratio)
    {
        // Already transition to the correct value.
        if (Mathf.Approximately(currentRatio, ratio)) return;

        StopAllCoroutines();

        ratio = Mathf.Clamp01(ratio);
        currentToRatio = ratio;

        
        if(currentAudioSource != null) 
        {
            currentAudioSource.Stop();
            currentAudioSource = null;
        }

        if(currentRatio > ratio)
        {
            if(drainAudio != null)
            {
                currentAudioSource = AudioManager.PlayLooping(drainAudio, false);
            }
        }
        else 
        {
            if(fillAudio != null)
            {
                currentAudioSource = AudioManager.PlayLooping(fillAudio, false);
            }
        }
        

        StartCoroutine(Animate(initialAnimationDone ? animationSpeed : initialAnimationSpeed));

        initialAnimationDone = true;
    }

    

    private void OnEnable()
    {
        if(currentAudioSource != null)
        {
            currentAudioSource.Play();
        }
    }

    private void OnDisable()
    {
        if(currentAudioSource != null) 
        {
            currentAudioSource.Stop();
        }

        if (!Mathf.Approximately(currentToRatio, currentRatio)) 
        {
            SetToRatio(currentToRatio);
        }
    }

    /// <summary>
    /// Sets the fill bar immediately to a specified ratio.
    /// </summary>
    /// <param name="ratio">new ratio [0..1]</param>
    public void SetToRatio(float ratio)
    {
        StopAllCoroutines();

        ratio = Mathf.Clamp01(ratio);
        currentToRatio = ratio;
        currentRatio = ratio;

        InitiateAnimation();
        
        SetAnimationValuesForRatio(ratio);

        EndAnimation();
    }

    /// <summary>
    /// Animates the content and mask to a new scale ratio.
    /// </summary>
    /// <param name="speed">percentages per second (1.0f = one second to do 0%-100%)</param>
    public IEnumerator Animate(float speed)
    {
        var toRatio_ = currentToRatio;
        var fromRatio_ = currentRatio;

        float t = 0;
        float add = speed / Mathf.Max(Mathf.Abs(toRatio_ - fromRatio_), 0.0001f);
        
        bool animate = true;
        
        InitiateAnimation();

        while(animate)
        {
            if (t >= 1f)
            {
                t = 1f;
                animate = false;
            }

            currentRatio = fromRatio_ * (1f - t) + toRatio_ * t;

            SetAnimationValuesForRatio(currentRatio);

            t += add * Time.deltaTime;
            
            yield return null;
        }

        EndAnimation();
    }

    /// <summary>
    /// Setup all animation references that should be animated.
    /// </summary>
    protected void InitiateAnimation()
    {
        currentAnimationState = null;
        currentAnimationMaterial = null;

        var shouldScaleArt = scaleAnimationTarget != null && scaleAnimation != null;
        var shouldScaleMask = maskedRenderer != null;

        if (shouldScaleArt)
        {
            scaleAnimationTarget.Play(scaleAnimation.name);
            currentAnimationState = scaleAnimationTarget[scaleAnimation.name];
        }

        if (shouldScaleMask)
        {
            currentAnimationMaterial = maskedRenderer.material;
        }
    }

    /// <summary>
    /// Cleanup any animation references that should be stopped.
    /// </summary>
    protected virtual void EndAnimation()
    {
        if(currentAudioSource != null)
        {
            currentAudioSource.Stop();
            currentAudioSource = null;
        }

        if (scaleAnimationTarget == null || scaleAnimation == null) return;

        scaleAnimationTarget.Stop(scaleAnimation.name);
    }

    /// <summary>
    /// Animates the scale and the mask for the given ratio.
    /// </summary>
    /// <param name="ratio">where to animate the scaling, [0..1].</param>
    protected virtual void SetAnimationValuesForRatio(float ratio)
    {
        if (currentAnimationState != null)
        {
            currentAnimationState.normalizedTime = ratio;
            scaleAnimationTarget.Sample();
        }

        if (currentAnimationMaterial != null)
        {
            currentAnimationMaterial.SetVector("fillRatio", fillUpDirection * (1f - ratio));
        }
    }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Menu button which plays an animation when it appears.
/// </summary>
public class MenuButtonWithVisibilityAnimations : BasicUIButton
{
    public Animation animationTarget;
    public AnimationClip showAnimation;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (animationTarget != null && showAnimation != null)
        {
            animationTarget.Play(showAnimation.name);
        }
    }
}

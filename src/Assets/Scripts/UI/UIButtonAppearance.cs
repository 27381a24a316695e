using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Visual side of a button: what is shown while it is pressed, and what plays when it gets selected or deselected.
/// </summary>
public class UIButtonAppearance : MonoBehaviour
{
    [UsedImplicitly][SerializeField] protected GameObject[] pressedVisuals;
    [UsedImplicitly][SerializeField] protected GameObject[] releasedVisuals;
    [UsedImplicitly][SerializeField] protected Animation animationTarget;
    [UsedImplicitly][SerializeField] protected AnimationClip selectAnimation;
    [UsedImplicitly][SerializeField] protected AnimationClip deselectAnimation;
    [UsedImplicitly][SerializeField] protected AudioClip selectAudio;

    /// <summary>
    /// Shows the pressed or the released visuals.
    /// </summary>
    public void ApplyAppearance(bool pressed)
    {
        SetVisualsActive(pressedVisuals, pressed);
        SetVisualsActive(releasedVisuals, !pressed);
    }

    public void SelectAction()
    {
        UtilityFunctions.OptionalPlayAudio(selectAudio);
        PlayAnimation(selectAnimation);
    }

    public void DeselectAction()
    {
        PlayAnimation(deselectAnimation);
    }

    private void PlayAnimation(AnimationClip clip)
    {
        if (animationTarget == null || clip == null)
            return;

        animationTarget.Play(clip.name);
    }

    private static void SetVisualsActive(GameObject[] visuals, bool active)
    {
        if (visuals == null)
            return;

        foreach (GameObject visual in visuals)
        {
            if (visual != null)
                visual.SetActive(active);
        }
    }
}

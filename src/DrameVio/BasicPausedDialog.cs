/*
 * A dialog whose show and hide steps match BasicDialog's, but it uses an assigned DialogManager
 * and drives its clips through PlayAnimationManually, waiting on its IsPlaying flag. Back-button
 * registration is added only once the show animation ends, and it is removed at the end of Hide or
 * in ImmediateHide. Both the close button and the back button pop the top dialog of the assigned
 * controller.
 */
using JetBrains.Annotations;
using UnityEngine;
using System.Collections;

public class BasicPausedDialog : Dialog
{
    public delegate void DialogBecameVisible();
    public event DialogBecameVisible OnDialogVisibleListeners;

    /// <summary>
    /// Close pops through this reference, so it has to be set in the scene.
    /// </summary>
    [UsedImplicitly]public DialogManager controller;
    [UsedImplicitly]public BasicUIButton closeButton;
    [UsedImplicitly]public PlayAnimationManually animationTarget;
    [UsedImplicitly]public AnimationClip showAnimation;
    [UsedImplicitly]public AnimationClip hideAnimation;
    [UsedImplicitly]public AudioClip appearAudio;
    [UsedImplicitly]public AudioClip disappearAudio;
    [UsedImplicitly]public GameObject[] showVisuals;

    protected override void Start()
    {
        base.Start();
        if (closeButton != null)
        {
            closeButton.InputReceiverClickedListeners += Close;
        }
    }

    public override IEnumerator Show()
    {
        if (showVisuals != null)
        {
            foreach (GameObject visual in showVisuals)
            {
                visual.SetActive(true);
            }
        }
        UtilityFunctions.OptionalPlayAudio(appearAudio);
        if (animationTarget != null && showAnimation != null)
        {
            animationTarget.PlayAnimation(showAnimation);
            // Checks once per frame and waits for whichever clip PlayAnimationManually is running.
            while (animationTarget.IsPlaying)
            {
                yield return null;
            }
        }
        RegisterDialogForBackButtonClick(true);
        if (OnDialogVisibleListeners != null) OnDialogVisibleListeners();
    }

    public override IEnumerator Hide()
    {
        UtilityFunctions.OptionalPlayAudio(disappearAudio);
        if (animationTarget != null && hideAnimation != null)
        {
            animationTarget.PlayAnimation(hideAnimation);
            while (animationTarget.IsPlaying)
            {
                yield return null;
            }
        }
        if (showVisuals != null)
        {
            foreach (GameObject visual in showVisuals)
            {
                visual.SetActive(false);
            }
        }
        RegisterDialogForBackButtonClick(false);
    }

    protected override void BackButtonClicked()
    {
        // Skips the base back-button handling and closes directly.
        Close(null);
    }

    public override void ImmediateHide()
    {
        base.ImmediateHide();
        if (showVisuals != null) { foreach (GameObject visual in showVisuals) { visual.SetActive(false); } }
        RegisterDialogForBackButtonClick(false);
    }

    protected virtual void Close(BasicInputReceiver cb)
    {
        controller.PopDialog();
    }

}

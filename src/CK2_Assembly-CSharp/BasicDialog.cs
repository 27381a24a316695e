/*
 * Base for main-menu dialogs. Show activates the visuals, plays the appear sound and waits for the
 * show animation, and only then registers for the back button and raises OnDialogVisibleListeners.
 * Hide plays the disappear sound and hide animation, then switches the visuals off and
 * unregisters. Open and Close go through the main menu's DialogManager. The close button and the
 * back button both end in Close(BasicInputReceiver), which pops the manager's top dialog.
 */
using UnityEngine;
using System.Collections;
using JetBrains.Annotations;

public class BasicDialog : Dialog {
    public delegate void DialogBecameVisible();

    public event DialogBecameVisible OnDialogVisibleListeners;

    [UsedImplicitly]
    protected DialogManager controller {
        get { return SceneSingletonRequireExisting<MainMenuController>.Instance.viewController; }
        set { }
    }
    [UsedImplicitly][SerializeField] protected BasicUIButton closeButton;
    [UsedImplicitly][SerializeField] protected Animation animationTarget;
    [UsedImplicitly][SerializeField] protected AnimationClip showAnimation;
    [UsedImplicitly][SerializeField] protected AnimationClip hideAnimation;
    [UsedImplicitly][SerializeField] protected AudioClip appearAudio;
    [UsedImplicitly][SerializeField] protected AudioClip disappearAudio;
    [UsedImplicitly][SerializeField] protected GameObject[] showVisuals;

    protected override void Start () {
        base.Start();
        if (closeButton != null) {
            // Close(BasicInputReceiver) matches the listener signature, so it can be hooked
            // directly.
            closeButton.InputReceiverClickedListeners += Close;
        }
    }

    /// <summary>
    /// Overridable showing
    /// </summary>
    public override IEnumerator Show() {
        if (showVisuals != null) {
            foreach (GameObject visual in showVisuals) {
                visual.SetActive(true);
            }
        }
        UtilityFunctions.OptionalPlayAudio(appearAudio);
        if (animationTarget != null && showAnimation != null) {
            animationTarget.Play(showAnimation.name);
            yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(animationTarget, showAnimation.name));
        }
        RegisterDialogForBackButtonClick(true);
        if (OnDialogVisibleListeners != null) OnDialogVisibleListeners();
    }

    /// <summary>
    /// Overridable hiding
    /// </summary>
    public override IEnumerator Hide() {
        UtilityFunctions.OptionalPlayAudio(disappearAudio);
        if (animationTarget != null && hideAnimation != null)
        {
            animationTarget.Play(hideAnimation.name);
            // Polls once per frame until the hide clip stops, so the visuals are switched off only
            // after it finishes.
            while (animationTarget.IsPlaying(hideAnimation.name))
            {
                yield return null;
            }
        }
        if (showVisuals != null) {
            foreach (GameObject visual in showVisuals) {
                visual.SetActive(false);
            }
        }
        RegisterDialogForBackButtonClick(false);
    }

    public override void ImmediateHide()
    {
        base.ImmediateHide();
        RegisterDialogForBackButtonClick(false);
        if (showVisuals == null) return;
        foreach (GameObject visual in showVisuals)
        {
            visual.SetActive(false);
        }
    }

    public virtual void Open(bool addToQueue = false)
    {
        // With addToQueue set, the dialog is appended at the end of the stack instead of being
        // pushed on top.
        if (addToQueue)
        {
            controller.AddDialogToTheEndOfTheStack(this);
        }
        else
        {
            SceneSingletonRequireExisting<MainMenuController>.Instance.viewController.PushDialog(this);
        }
    }

    public virtual void Close()
    {
        Close(null);
    }

    protected override void BackButtonClicked()
    {
        // The base handling runs first, then the dialog closes itself.
        base.BackButtonClicked();
        Close();
    }

    protected virtual void Close(BasicInputReceiver cb)
    {
        controller.PopDialog();
    }
}

/*
 * Switches between SwitchableViews on top of the dialog manager. ShowView starts
 * ChangeViewSequence, which blocks input and further switches, closes every open dialog, hides the
 * current view, then shows the new one. ViewSwitchAllowed acts as the shared lock: it is cleared
 * for the whole sequence and set again at the end. When dialogs open or close, DialogsShown hides
 * or re-shows the current view and plays the configured dialog animations.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ViewController : DialogManager
{
    public SwitchableView DefaultView
    {
        get;
        set;
    }

    public SwitchableView CurrentActiveView
    {
        get;
        private set;
    }

    public bool HasActiveDialogs
    {
        get
        {
            return dialogs.Count > 0;
        }
    }

    public SwitchableView.SwitchablePartAnimation[] onDialogAnimations;

    protected override void Start()
    {
        base.Start();

        ViewSwitchAllowed = true;
    }

    public void ShowView(SwitchableView view, bool instant = false)
    {
        // Requests made while a switch is running are dropped here rather than queued.
        if (!ViewSwitchAllowed)
        {
            return;
        }

        StartCoroutine(ChangeViewSequence(view, instant));
    }

    private IEnumerator ChangeViewSequence(SwitchableView view, bool instant)
    {
        while (!ViewSwitchAllowed)
        {
            yield return null;
        }

        // Input and switching stay locked until the new view has finished showing.
        InputEnabled = false;
        ViewSwitchAllowed = false;

        while(dialogs.Count > 0)
        {
            if(!instant)
            {
                yield return StartCoroutine(PopDialogSequence(true, false));
            }
            else
            {
                // Instant mode drains each pop sequence synchronously, and the loop repeats until
                // the dialog stack is empty.
                ImmediatelyCompleteCoroutine(PopDialogSequence(true, true));
            }
        }

        if(CurrentActiveView != null)
        {
            if(!instant)
            {
                yield return StartCoroutine(HideCurrentView());
            }
            else
            {
                ImmediatelyCompleteCoroutine(HideCurrentView(true));
            }
        }

        CurrentActiveView = view;

        yield return StartCoroutine(ShowCurrentView(instant));

        ViewSwitchAllowed = true;
        InputEnabled = true;
    }

    private void ImmediatelyCompleteCoroutine(IEnumerator coroutine)
    {
        // Steps the enumerator to its end within the current call, so whatever each yielded value
        // would wait for is skipped.
        while(coroutine.MoveNext())
        {}
    }

    private IEnumerator ShowCurrentView(bool instant = false)
    {
        if(CurrentActiveView == null)
        {
            // With no view set, e.g. a null passed to ShowView, DefaultView is shown instead.
            CurrentActiveView = DefaultView;
        }

        CurrentActiveView.gameObject.SetActive(true);
        CurrentActiveView.InputEnabled = true;

        yield return StartCoroutine(CurrentActiveView.Show(instant));
    }

    private IEnumerator HideCurrentView(bool instant = false)
    {
        if(CurrentActiveView == null)
        {
            yield break;
        }

        yield return StartCoroutine(CurrentActiveView.Hide(instant));
        // The view is deactivated only after its hide animation finishes, and CurrentActiveView is
        // kept so that a later show restores it.
        CurrentActiveView.gameObject.SetActive(false);
        CurrentActiveView.InputEnabled = false;
    }

    protected override IEnumerator DialogsShown(bool val)
    {
        /// added animation changes here
        if(onDialogAnimations != null)
        {
            foreach(SwitchableView.SwitchablePartAnimation animation in onDialogAnimations)
            {
                if(val)
                {
                    // A val of true means dialogs are now shown: parts play their out clip and the
                    // view hides. False plays the in clip and shows the view again.
                    animation.animationPlayer.Play(animation.outAnimation.name);
                }
                else
                {
                    animation.animationPlayer.Play(animation.inAnimation.name);
                }
            }
        }

        if(val)
        {
            yield return StartCoroutine(HideCurrentView());
        }
        else
        {
            yield return StartCoroutine(ShowCurrentView());
        }
    }
}

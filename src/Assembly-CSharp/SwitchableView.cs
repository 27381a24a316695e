/*
 * Base for views that are shown and hidden with optional per-part animations. Show and Hide play
 * each active part's in or out clip, wait until every started clip has stopped, then call
 * ViewBecameVisible or ViewBecameHidden. Passing instant, or having no parts, skips the animations
 * and calls the hook at once. Subclasses supply a view name, which the visible hook turns into a
 * custom sequence event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class SwitchableView : BasicInputReceiver
{
    public SwitchablePartAnimation[] parts;

    [System.Serializable]
    public class SwitchablePartAnimation
    {
        public Animation animationPlayer;
        public AnimationClip inAnimation;
        public AnimationClip outAnimation;
    }

    public abstract string GetViewName();

    public IEnumerator Show(bool instant = false)
    {
        if(!instant && parts != null)
        {
            List<Animation> playingAnimations = new List<Animation>();

            foreach(SwitchablePartAnimation p in parts)
            {
                // Parts with no player, an inactive player object or no clip are skipped, so they
                // neither animate nor delay the wait.
                if(p.animationPlayer == null || !p.animationPlayer.gameObject.activeInHierarchy || p.inAnimation == null)
                {
                    continue;
                }

                Animation anim = p.animationPlayer;
                playingAnimations.Add(anim);
                anim.Play(p.inAnimation.name);
            }

            // Run as a nested coroutine, so Show itself finishes only after the last animation
            // stops.
            yield return StartCoroutine(WaitForAnimationsToStop(playingAnimations));
        }

        ViewBecameVisible();
    }

    /// <summary>
    /// Tweak so that we can give dialogs the logic to animate on menus
    /// </summary>
    /// <returns>The hide.</returns>
    /// <param name="instant">If set to <c>true</c> instant.</param>
    public virtual IEnumerator Hide(bool instant = false)
    {

        if(!instant && parts != null)
        {
            List<Animation> playingAnimations = new List<Animation>();

            foreach(SwitchablePartAnimation p in parts)
            {
                if(p.animationPlayer == null || !p.animationPlayer.gameObject.activeInHierarchy || p.outAnimation == null)
                {
                    continue;
                }

                Animation anim = p.animationPlayer;
                playingAnimations.Add(anim);
                anim.Play(p.outAnimation.name);
            }

            yield return StartCoroutine(WaitForAnimationsToStop(playingAnimations));
        }

        ViewBecameHidden();
    }

    private IEnumerator WaitForAnimationsToStop(IList<Animation> animationsPlaying)
    {
        // Polls once per frame; an empty list ends immediately without waiting a frame.
        while(animationsPlaying.Count > 0)
        {
            for(int i = 0; i < animationsPlaying.Count; i++)
            {
                if(!animationsPlaying[i].isPlaying)
                {
                    animationsPlaying.RemoveAt(i);
                    // Stepping the index back after RemoveAt keeps the element that shifted into
                    // this slot from being skipped.
                    i--;
                }
            }

            yield return null;
        }
    }

    protected virtual void ViewBecameVisible()
    {
        // E.g. a view named "Shop" raises "TE_ViewBecameVisible_Shop".
        Singleton<CustomSequenceManager>.Instance.CustomSequenceEventOccurred("TE_ViewBecameVisible_" + GetViewName());
    }

    protected virtual void ViewBecameHidden()
    {
    }
}

/*
 * Activates a new theme and, once the player's target has come back to or before the world end x
 * read at the start, runs an optional callback. StartThemeTransition queues the previously current
 * theme in themesToDeactivate. ThemeTransitionDone deactivates that queue when the new theme
 * reports that its transition is complete. DoTransition runs as a coroutine on this component.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class SpeedupTransitionController : MonoBehaviour
{
    protected int currentActiveThemeIndex;
    protected Theme currentTheme;
    /// <summary>
    /// Themes replaced by StartThemeTransition wait here until the next transition-complete event
    /// deactivates them all and empties the list.
    /// </summary>
    protected List<Theme> themesToDeactivate = new List<Theme>();

    public void StartTransition(Action callback, Theme themeToTransition)
    {
        this.StartThemeTransition(themeToTransition);
        StartCoroutine(DoTransition(callback));
    }

    protected void StartThemeTransition(Theme themeToTransition)
    {
        if(currentTheme != null)
        {
            this.themesToDeactivate.Add(currentTheme);
        }

        //Start the next theme
        this.currentTheme = themeToTransition;
        // Removing the handler before adding it keeps a theme that is activated again from getting
        // two subscriptions.
        currentTheme.ThemeTransitionCompleteListeners -= ThemeTransitionDone;
        currentTheme.ThemeTransitionCompleteListeners += ThemeTransitionDone;
        currentTheme.Activate();
    }

    protected void ThemeTransitionDone(Theme theme)
    {
        theme.ThemeTransitionCompleteListeners -= ThemeTransitionDone;
        foreach(Theme deactivateTheme in themesToDeactivate)
        {
            deactivateTheme.Deactivate();
        }
        themesToDeactivate.Clear();
    }

    protected IEnumerator DoTransition(Action callback)
    {
        
        // The world end is read once, so later world generation does not move the threshold this
        // loop compares against.
        float worldEnd = SceneSingletonRequireExisting<IngameController>.Instance.worldGenerator.GetCurrentWorldEndPosition().x;
        PlayerTarget player = SceneSingletonRequireExisting<IngameController>.Instance.playerTarget;
        
        // Polls once per frame while the target's x is beyond the threshold. If the target already
        // starts at or before it, the callback runs without waiting.
        while(player.GetTargetPosition().x > worldEnd)
        {
            yield return new WaitForEndOfFrame ();
        }
        
        if(callback != null)
        {
            callback();
        }
    }
}

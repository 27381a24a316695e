using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Simple Utility class that keeps track of multiple Different kinds of loading screens 
/// </summary>
public class LoadingScreenHandler
{
    /// <summary>
    /// Class enum that reps the different types of Loading screens available
    /// </summary>
    public enum LoadingScreenType {
        Light,
        Transition
    }
    protected Dictionary <LoadingScreenType, LoadingScreen> loadingScreens = new Dictionary<LoadingScreenType, LoadingScreen>();


    /// <summary>
    /// Initializes the loading screens
    /// </summary>
    public LoadingScreenHandler()
    {
        InitializeLoadingScreens();
    }

    /// <summary>
    /// Makes all the loading screens abandon their commands and hides them immediately
    /// </summary>
    public void Abort()
    {
        foreach (var curLoadingScreen in loadingScreens)
        {
            curLoadingScreen.Value.Abort();
        }
    }

    public bool IsSomeLoadingScreenVisible()
    {
        foreach (var curLoadingScreen in loadingScreens)
        {
            if (curLoadingScreen.Value.IsVisible)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Hides all loading screens
    /// </summary>
    /// <param name="immediate">If true, no animations are played on hide</param>
    public void HideAllLoadingScreens(bool immediate=false)
    {
        foreach (var curLoadingScreen in loadingScreens)
        {
            curLoadingScreen.Value.HideLoadingScreen(immediate);
        }
    }

    /// <summary>
    /// Gets the loading screen of a given type
    /// </summary>
    /// <param name="type">Name of the type</param>
    public LoadingScreen GetLoadingScreen(LoadingScreenType type)
    {
        return loadingScreens[type];
    }

    /// <summary>
    /// Initializes all loading screens
    /// </summary>
    protected void InitializeLoadingScreens()
    {
        //Loading screen
        var item = 	GameObject.Instantiate(Resources.Load("loading_screen")) as GameObject;
        loadingScreens[LoadingScreenType.Transition] = item.GetComponent<LoadingScreen>();


        //Light loading screen
        item	= 	GameObject.Instantiate(Resources.Load("loading_screen_light")) as GameObject;
        loadingScreens[LoadingScreenType.Light] = item.GetComponent<LoadingScreen>();

    }
}

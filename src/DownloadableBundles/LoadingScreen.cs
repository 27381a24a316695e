using UnityEngine;
using System.Collections;

/// <summary>
/// A loading screen that can be shown and hidden with optional animations
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public GameObject loadingScreenVisuals;
    
    /// <summary>
    /// Optional animation target
    /// </summary>
    public Animation animationTarget;
    
    /// <summary>
    /// Optional animation clip that should be played when showing the loading screen
    /// 
    /// If not set, loading screen will become visible immediately
    /// </summary>
    public AnimationClip animationOnShow;
    
    /// <summary>
    /// Optional animation clip that should be played when hiding the loading screen
    /// </summary>
    public AnimationClip animationOnHide;
    
    /// <summary>
    /// Is there currently a loading screen visible?
    /// </summary>
    public bool IsVisible
    {
        get;
        private set;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        
        //We always start hidden
        HideLoadingScreen(true);
    }
    
    /// <summary>
    /// "Aborts" the loading screen - stops all animations and instantly hides the loading screen
    /// </summary>
    public void Abort()
    {
        StartCoroutine(HideSequence(true));
        StopAllCoroutines();
    }

    /// <summary>
    /// Shows the loading screen
    /// </summary>
    /// <param name="immediate">If true, no animations will be played</param>
    public void ShowLoadingScreen(bool immediate=false)
    {
        StartCoroutine(ShowSequence(immediate));
    }

    /// <summary>
    /// Hides the loading screen
    /// </summary>
    /// <param name="immediate">If true, no animations will be played</param>
    public void HideLoadingScreen(bool immediate=false)
    {
        StartCoroutine(HideSequence(immediate));
    }
    
    /// <summary>
    /// Loads a scene asynchronously
    /// </summary>
    /// <param name="scenename">The name of the scene to be loaded</param>
    /// <param name="sceneLoadedCallback">Method to be called after the scene has been loaded (null for none)</param>
    /// <param name="hideLoadingScreenWhenDone">If true, the loading screen will be automatically hidden after the scene has been loaded</param>
    public void LoadSceneAsync(string scenename, System.Action<string> sceneLoadedCallback = null, bool hideLoadingScreenWhenDone = true)
    {
        StartCoroutine(LoadSceneAsyncSequence(scenename, sceneLoadedCallback, hideLoadingScreenWhenDone));
    }

    private IEnumerator ShowSequence(bool immediate)
    {
        if (IsVisible)
        {
            yield break;
        }

        IsVisible = true;
        loadingScreenVisuals.SetActive(true);

        //There are no animations
        if (animationTarget == null || animationOnShow == null || immediate)
        {
            yield break;
        }
        
        //Play animation, and wait until it finishes
        animationTarget.Play(animationOnShow.name);
        yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(animationTarget,animationOnShow.name));
    }
    
    private IEnumerator HideSequence(bool immediate)
    {
        //Play hiding animation
        if (animationTarget != null && animationOnHide != null && !immediate)
        {
            animationTarget.Play(animationOnHide.name);
            yield return StartCoroutine(UtilityFunctions.WaitforAnimationToFinish(animationTarget,animationOnHide.name));    
        }
        
        //Stop and reset animations
        if (animationTarget != null && animationOnHide != null)
        {
            animationTarget.Play(animationOnHide.name);
            animationTarget.Sample();
            animationTarget.Stop();
        }
        
        IsVisible = false;
        loadingScreenVisuals.SetActive(false);
    }
    
    private IEnumerator LoadSceneAsyncSequence(string scene, System.Action<string> callback, bool hideLoadingScreenWhenDone)
    {
        //Pop open the loading screen
        yield return StartCoroutine(ShowSequence(false));
        
        //Actually load the level
        yield return Application.LoadLevelAsync(scene);
        
        //Hide the loading screen if it's desired
        if (hideLoadingScreenWhenDone)
        {
            yield return StartCoroutine(HideSequence(false));
        }
        
        if (callback == null)
        {
            yield break;
        }
        
        callback(scene);
    }
}

/*
 * Hides the assigned pause button while this component is enabled and shows it again when
 * disabled; with no button assigned, both callbacks do nothing.
 */
using UnityEngine;

public class LoadingScreenPlatform : MonoBehaviour
{
    /// <summary>
    /// PauseButton reference on the main menu
    /// </summary>
    public PauseButton pauseButton;
    
    void OnEnable()
    {
        if (pauseButton == null)
        {
            return;
        }
        
        pauseButton.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        if (pauseButton == null)
        {
            return;
        }
        
        pauseButton.gameObject.SetActive(true);
    }
}

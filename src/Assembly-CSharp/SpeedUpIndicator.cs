/*
 * Listens for speed-up events from the scene's IngameController. For each one, it plays the
 * optional speed-up sound and shows the indicator object for three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpeedUpIndicator : MonoBehaviour
{
    public GameObject indicator;
    public AudioClip speedupSound;

    void Start ()
    {
        SceneSingletonRequireExisting<IngameController>.Instance.SpeedUpListeners += SpeedUpOccurred;
    }

    protected void SpeedUpOccurred()
    {
        StartCoroutine(ShowSpeedUpIndicator(3.0f));
        UtilityFunctions.OptionalPlayAudio(speedupSound);
    }

    protected IEnumerator ShowSpeedUpIndicator(float time)
    {
        indicator.SetActive(true);
        // Counts down by each frame's deltaTime, so the indicator stays up at least the given
        // time, rounded up to whole frames.
        while(time > 0.0f)
        {
            time -= Time.deltaTime;
            yield return null;
        }

        indicator.SetActive(false);
    }
}

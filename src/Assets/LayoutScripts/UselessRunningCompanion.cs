/*
 * Plays a random noise clip at random intervals and, each time, briefly swaps the silent emotion
 * object for the sound one. The emote coroutine is never passed to StartCoroutine. It is advanced
 * by hand inside the audio loop, one MoveNext per frame, so it runs only while that loop is
 * waiting.
 */
using System.Collections;
using UnityEngine;

public class UselessRunningCompanion : RunningCompanion
{
    public AudioClip[] constantNoiseAudio;
    public Vector2 soundIntervalMinMax = new Vector2(0.25f, 3f);
    public GameObject emotionNoSound;
    public GameObject emotionSound;
    public float soundEmotionTime = 0.4f;

    protected IEnumerator emoteRoutine;

    void OnEnable()
    {
        StartCoroutine(PlayAudioLoop());
    }

    protected IEnumerator PlayAudioLoop()
    {
        while (true)
        {
            // Picks a wait between the two bounds, and uses the minimum as is when it is not below
            // the maximum.
            float t = soundIntervalMinMax.x < soundIntervalMinMax.y ? Random.Range(soundIntervalMinMax.x, soundIntervalMinMax.y) : soundIntervalMinMax.x;
            while (t > 0)
            {
                t -= Time.deltaTime;
                if (emoteRoutine != null && !emoteRoutine.MoveNext())
                {
                    emoteRoutine = null;
                }
                yield return null;
            }

            UtilityFunctions.OptionalPlayAudio(constantNoiseAudio, false);
            // Replaces any emote still in progress. The new one takes its first step on the next
            // waiting frame.
            emoteRoutine = EmoteSound();
        }
    }

    protected IEnumerator EmoteSound()
    {
        float t = soundEmotionTime;
        emotionNoSound.SetActive(false);
        emotionSound.SetActive(true);
        while (t > 0)
        {
            t -= Time.deltaTime;
            yield return null;
        }
        emotionNoSound.SetActive(true);
        emotionSound.SetActive(false);
    }
}

/*
 * Adds up real time only while the component is enabled; pausing disables Update, and each pause
 * toggle resets the timestamp, so time spent paused is never counted.
 */
using UnityEngine;

public class RunTimer : MonoBehaviour
{
    public float RunTime { get; private set; }
    private float lastTimeStamp;


    private void Start()
    {
        ResetTime();
    }

    public void ResetTime()
    {
        RunTime = 0.0f;
        lastTimeStamp = Time.realtimeSinceStartup;
    }

    public void TogglePause(bool paused)
    {
        this.enabled = !paused;
        lastTimeStamp = Time.realtimeSinceStartup;
    }

    private void OnApplicationPause(bool paused)
    {
        TogglePause(paused);
    }

    private void Update()
    {
        RunTime += Time.realtimeSinceStartup - lastTimeStamp;
        lastTimeStamp = Time.realtimeSinceStartup;
    }

}

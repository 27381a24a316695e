/*
 * A generic base for heartbeat components. Each subclass sets the static Instance, and server
 * responses arrive through the static TryCallback. The base SendHeartBeat only clears isResponse
 * and starts a five-second watchdog that calls AfterLostConnect if no response came. A response
 * sets isResponse and lets the subclass parse it. Unless the match state is MATCHED or the wait
 * state is END, it then waits HeartBeatWaitSecond, clears both states and sends again.
 */
using System.Collections;
using Boomlagoon.JSON;
using UnityEngine;


public class HeartBeatSender<T> : MonoBehaviour where T : HeartBeatSender<T> {

    public float HeartBeatWaitSecond = 15;

    protected const string MATCHING = "MATCHING";
    protected const string MATCHED = "MATCHED";
    protected const string WAITING = "WAITING";
    protected const string END = "END";

    protected string matchStates;
    protected string waitStates;
    protected bool isResponse;
    protected bool needSendHeartBeat = true;

    /// <summary>
    /// Set by the subclass; TryCallback ignores responses while it is null or when success is
    /// false.
    /// </summary>
    protected static T Instance;

    public float responseWaitTime = 5;

    public void FirstHeartBeat()
    {
        SendHeartBeat();
    }

    protected void StartSendHeartBeat()
    {
        StartCoroutine(SendHeartBeatSequence());
    }

    public static void TryCallback(bool success, JSONObject response)
    {
        if (success && Instance != null) Instance.Callback(response);
    }

    protected virtual void SendHeartBeat()
    {
        isResponse = false;
        StartCoroutine(CheckResponse());
    }

    protected virtual IEnumerator SendHeartBeatSequence()
    {   
        yield return new WaitForSeconds(HeartBeatWaitSecond);
        matchStates = string.Empty;
        waitStates = string.Empty;
        SendHeartBeat();
    }

    protected virtual void Callback(JSONObject response)
    {
        isResponse = true;
        LoadDataFromJSON(response);
        AfterLoadData();
    }

    protected virtual void LoadDataFromJSON(JSONObject response)
    {

    }

    protected virtual void AfterLoadData()
    {
        if (matchStates == MATCHED || waitStates == END)
        {
            return;
        }
        StartCoroutine(SendHeartBeatSequence());
    }

    protected virtual IEnumerator CheckResponse()
    {
        yield return new WaitForSeconds(5);
        if (!isResponse)
        {
            AfterLostConnect();
        }
    }

    protected virtual void AfterLostConnect()
    {

    }
}

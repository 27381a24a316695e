/*
 * Persistent scene singleton that tracks whether the game server is reachable. It sends a GET to
 * the server's "up" endpoint through a WWW coroutine when it wakes up. After that it sends one
 * each time 30 seconds of frame time have built up, but only while every registered polling rule
 * returns true. At most one check is in flight, guarded by healthCheckPending. Each finished check
 * sets the status to Connected or Offline and notifies subscribers with the connected flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class NetworkHealthSensor : SceneSingleton<NetworkHealthSensor>
{
    private const float UpdateNetworkStatusInterval = 30f;

    public delegate void OnNetworkStatusUpdated(bool connected);
    public event OnNetworkStatusUpdated OnNetworkStatusUpdatedListeners;

    /// <summary>
    /// Gets a value indicating if this node is connected to network.
    /// </summary>
    /// <value>true if this instance is connected to network; otherwise, false.</value>
    public bool IsConnectedToNetwork
    {
        // While the status is Undecided, before the first result or after ResetNetworkStatus, this
        // reports false just as Offline does.
        get { return status == NetworkStatus.Connected; }
    }

    private enum NetworkStatus
    {
        Connected,
        Offline,
        Undecided,
    }

    private bool healthCheckPending;
    private float timeSinceLastNetworkCheck;
    private NetworkStatus status = NetworkStatus.Undecided;
    private HashSet<Func<bool>> customNetworkPollingRules = new HashSet<Func<bool>>();

    protected override void Awake()
    {
        base.Awake();
        GameObject.DontDestroyOnLoad(this);
        TryNetworkCheck();
    }

    public void ResetNetworkStatus()
    {
        // Resetting does not notify listeners or start a check; the status stays Undecided until
        // the next check finishes.
        this.status = NetworkStatus.Undecided;
    }

    public void TryNetworkCheck()
    {
        // The timer restarts even when a check is already pending, so a call during a pending
        // request postpones the next periodic check without issuing another request.
        this.timeSinceLastNetworkCheck = 0f;
        if (healthCheckPending)
            return;
        DoHealthCheck();
    }

    public void AddNetworkPollingRule(Func<bool> rule)
    {
        // Rules are kept in a HashSet, so adding an equal delegate twice has no effect and a
        // single Remove with an equal delegate takes it out.
        customNetworkPollingRules.Add(rule);
    }

    public void RemoveNetworkPollingRule(Func<bool> rule)
    {
        customNetworkPollingRules.Remove(rule);
    }

    public void ClearNetworkPollingRules()
    {
        customNetworkPollingRules.Clear();
    }

    /// <summary>
    /// Checks all the polling rules if network checking should be ongoing or not.
    /// </summary>
    private bool CheckNetworkPollingRules()
    {
        // With no rules registered the result is true, so polling runs by default; the first rule
        // that returns false stops evaluation.
        bool res = true;
        foreach (var rule in customNetworkPollingRules)
        {
            if (!rule())
            {
                res = false;
                break;
            }
        }
        return res;
    }

    #region request

    private void DoHealthCheck()
    {
        this.healthCheckPending = true;
        StartCoroutine(HealthCheckRequest());
    }

    private IEnumerator HealthCheckRequest()
    {
        WWW request = new WWW(NetworkingProperties.SERVER_URL + "up");
        // The coroutine waits for the request to finish. Any non-empty error marks the network
        // offline, and any other completion counts as connected whatever the response body is.
        yield return request;
        if (!string.IsNullOrEmpty(request.error))
        {
            NetworkingErrorOccurred(request.error);
            yield break;
        }
        ServerResponseReceived();
    }

    #endregion

    private void ServerResponseReceived()
    {
        healthCheckPending = false;
        status = NetworkStatus.Connected;
        NotifyNetworkUpdateListeners();
    }

    private void NetworkingErrorOccurred(string error)
    {
        Logger.Error(error);
        // The pending flag is cleared before listeners run, so a listener can start a new check
        // right away.
        healthCheckPending = false;
        status = NetworkStatus.Offline;
        NotifyNetworkUpdateListeners();
    }

    private void NotifyNetworkUpdateListeners()
    {
        if (OnNetworkStatusUpdatedListeners != null)
        {
            OnNetworkStatusUpdatedListeners(IsConnectedToNetwork);
        }
    }

    void Update()
    {
        // When a rule blocks polling the timer is paused rather than reset, so it resumes from the
        // time already counted once polling is allowed again.
        if (!CheckNetworkPollingRules())
            return;

        timeSinceLastNetworkCheck += Time.deltaTime;
        if (timeSinceLastNetworkCheck < UpdateNetworkStatusInterval)
            return;
        TryNetworkCheck();
    }
}

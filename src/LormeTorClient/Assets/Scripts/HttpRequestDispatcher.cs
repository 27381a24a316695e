/*
 * Sends requests from a Unity coroutine and routes the outcome. DispatchRequest starts
 * _DispatchRequest, which gets a request object from DorreRioServerRequestToResponse, yields it,
 * and on success parses the response text for the response handler. On error, a custom handler, if
 * given, is called at once. Otherwise the request is retried, and when the retries run out the
 * error is logged and passed to DefaultOnNetworkErrorHandler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class HttpRequestDispatcher : SceneSingleton<HttpRequestDispatcher>
{
	private const string JsonMediaType = "application/vnd.boomlagoon.monsu+json";
	
	/// <summary>
	/// Used only when no custom handler was passed and the retries are used up; it may be left
	/// null.
	/// </summary>
	public Action<string, AbstractServiceRequest> DefaultOnNetworkErrorHandler {get; set;}
	
	protected override void Awake()
	{
		base.Awake();
		// Keeps the object across scene loads, because running request coroutines stop if their
		// GameObject is destroyed.
		DontDestroyOnLoad(gameObject);
	}
	
	public void DispatchRequest(Action<JSONObject> responseHandler, AbstractServiceRequest requestData, Action<string, AbstractServiceRequest> customNetworkErrorHandler = null)
	{
        StartCoroutine(_DispatchRequest(responseHandler, requestData, customNetworkErrorHandler));
	}
    
	protected void DDDisPatchRequest(Action<JSONObject> responseHandler, AbstractServiceRequest requestData, Action<string, AbstractServiceRequest> customNetworkErrorHandler)
	{
		var headers = new Dictionary<string, string>()
		{
			{"Content-Type", JsonMediaType},
			{"Accept", JsonMediaType},
		};

		DorreRioWWW request = DorreRioServerRequestToResponse.Instance.DispatchRequest (responseHandler, requestData, customNetworkErrorHandler);


	}

	protected IEnumerator _DispatchRequest(Action<JSONObject> responseHandler, AbstractServiceRequest requestData, Action<string, AbstractServiceRequest> customNetworkErrorHandler)
	{
		var headers = new Dictionary<string, string>()
		{
			{"Content-Type", JsonMediaType},
			{"Accept", JsonMediaType},
		};

		DateTime startTime = DateTime.Now;
		int maximumWaitTime = 55;
		int maximumTries = 5;
		bool doRequest = true;

		while (doRequest)
		{
			doRequest = false;

			var request = DorreRioServerRequestToResponse.Instance.DispatchRequest(responseHandler, requestData, customNetworkErrorHandler);

			yield return request;

			if (string.IsNullOrEmpty(request.error))
			{
				JSONObject json = null;
				// Empty text gives an empty JSONObject instead of being parsed.
				if (!string.IsNullOrEmpty(request.text))
				{
					json = JSONObject.Parse(request.text);
				}
				else
				{
					json = new JSONObject();
				}

				if (responseHandler != null)
				{
					responseHandler(json);
				}
			}
			else if(customNetworkErrorHandler != null)
			{
				// A custom handler turns off retries: it is called once and the loop ends.
				customNetworkErrorHandler(request.error, requestData);
			}
			else
			{

				double diff = DateTime.Now.Subtract(startTime).TotalSeconds;
				
				// When the retries have already taken too long, give up
				if (diff > maximumWaitTime)
				{
					maximumTries = 0;
				}

				// Starting from 5, failures leave 4, 3, 2, 1, 0, so a request is tried at most
				// five times. A failure after more than 55 seconds sets the count to 0, then -1,
				// and stops at once.
				maximumTries--;

				if (maximumTries <= 0)
				{
					Logger.Error("Server request failed with error: " + request.error);
					if (DefaultOnNetworkErrorHandler != null)
					{
						DefaultOnNetworkErrorHandler(request.error, requestData);
					}
				}
				else
				{
					// Retries immediately, with no delay between attempts.
					doRequest = true;
				}
			}
		}
	}
}

/*
 * Holds analytics requests with their callbacks and posts them through Unity's WWW once the static
 * ServerAddress is non-empty. DispatchRequest queues an entry and calls SendQueued. Without an
 * address SendQueued does nothing; otherwise it starts one Send coroutine per entry and clears the
 * queue. Waiting entries leave only on a later dispatch or a direct SendQueued call. Send reports
 * a transport error as a FailedAnalyticsResponse, and otherwise lets the request build the
 * response from the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.Analytics.Request;
using Boomlagoon.Analytics.Response;
using UnityEngine;

namespace Boomlagoon.Analytics
{
	/// <summary>
	/// Posts analytics requests. Requests wait in the queue until a server address is set;
	/// the path of each request's own url is kept and sent to that address.
	/// </summary>
	public class AnalyticsRequestDispatcher : MonoBehaviour
	{
		public static string ServerAddress = string.Empty;

		private readonly List<Pair<AnalyticsRequest, Action<AnalyticsResponse>>> queue = new List<Pair<AnalyticsRequest, Action<AnalyticsResponse>>>();

		public int QueuedRequestCount {
			get {
				return queue.Count;
			}
		}

		public void DispatchRequest(AnalyticsRequest request, Action<AnalyticsResponse> callback) {
			queue.Add(Pair.Of(request, callback));
			SendQueued();
		}

		public void SendQueued() {
			if (string.IsNullOrEmpty(ServerAddress)) {
				return;
			}
			foreach (var entry in queue) {
				StartCoroutine(Send(entry.First, entry.Second));
			}
			queue.Clear();
		}

		private IEnumerator Send(AnalyticsRequest request, Action<AnalyticsResponse> callback) {
			var headers = new Dictionary<string, string>();
			foreach (var header in request.Headers) {
				headers[header.First] = header.Second;
			}
			var www = new WWW(GetAddress(request.Url), request.GetPostData(), headers);
			yield return www;

			AnalyticsResponse response;
			if (!string.IsNullOrEmpty(www.error)) {
				response = new FailedAnalyticsResponse(www.error);
			} else {
				response = request.GetResponse(www.text);
			}
			if (callback != null) {
				callback(response);
			}
		}

		private static string GetAddress(string url) {
			Uri uri;
			string path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.PathAndQuery : url;
			// An absolute url keeps only its path and query. ServerAddress "S/" with path
			// "/v1/user" gives "S/v1/user", with exactly one slash between them.
			return ServerAddress.TrimEnd('/') + "/" + path.TrimStart('/');
		}
	}
}

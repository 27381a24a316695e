/*
 * Gathers analytics requests into one JSON array post. GenerateHeadersAndPostData must run after
 * the last AddRequest and before sending. It serializes each request's JSON and rebuilds the
 * headers with an Authorization hash of that exact text. It also stores the text's UTF-8 bytes as
 * post data. The url comes from the first request, so every request goes to that url, and an empty
 * bundle has a null url.
 */
using System.Collections.Generic;
using System.Text;
using Boomlagoon.Analytics.Request;
using Boomlagoon.Analytics.Response;
using Boomlagoon.JSON;

namespace Boomlagoon.Analytics.GameAnalytics.Request
{
	/// <summary>
	/// Sends many requests of the same category in one post.
	/// </summary>
	internal class RequestBundle : AnalyticsRequest
	{
		private const string Authorization = "Authorization";

		private readonly MessageEncrypter encrypter;
		private readonly List<AbstractGameAnalyticsRequest> requests = new List<AbstractGameAnalyticsRequest>();
		private readonly List<Pair<string, string>> headers = new List<Pair<string, string>>();
		private byte[] postData;

		public RequestBundle(MessageEncrypter encrypter) {
			this.encrypter = encrypter;
		}

		public string Url {
			get {
				return requests.Count > 0 ? requests[0].Url : null;
			}
		}

		public IEnumerable<Pair<string, string>> Headers {
			get {
				return headers;
			}
		}

		public void AddRequest(AbstractGameAnalyticsRequest request) {
			requests.Add(request);
		}

		public void GenerateHeadersAndPostData() {
			var array = new JSONArray();
			foreach (var request in requests) {
				array.Add(request.GetJSON());
			}
			var data = array.ToString();
			headers.Clear();
			headers.Add(Pair.Of(Authorization, encrypter.GetHash(data)));
			postData = Encoding.UTF8.GetBytes(data);
		}

		public byte[] GetPostData() {
			return postData;
		}

		public AnalyticsResponse GetResponse(string responseText) {
			// An empty body counts as a failure instead of being parsed.
			if (string.IsNullOrEmpty(responseText)) {
				return new FailedAnalyticsResponse("Null or empty response");
			}
			return new GameAnalyticsResponse(JSONObject.Parse(responseText));
		}
	}
}

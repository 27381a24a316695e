/*
 * Base for GameAnalytics requests; it builds a JSON body starting with user id, session id and
 * build, which subclass constructors extend. GenerateHeadersAndPostData must run after the body is
 * complete. It serializes the JSON once, signs that exact text into an Authorization header and
 * keeps its UTF-8 bytes as post data. GetPostData returns null before the first call.
 */
using Boomlagoon.Analytics.Request;
using System.Collections.Generic;
using System.Text;
using Boomlagoon.JSON;
using Boomlagoon;
using Boomlagoon.Analytics.Response;

namespace Boomlagoon.Analytics.GameAnalytics.Request
{
	abstract class AbstractGameAnalyticsRequest : AnalyticsRequest
	{
		private const string UserId = "user_id";
		private const string SessionId = "session_id";
		private const string BuildString = "build";
		private const string Authorization = "Authorization";
		
		private readonly List<Pair<string, string>> headers;
		private readonly MessageEncrypter encrypter;
		protected readonly JSONObject jsonObject;
		
		private byte[] postData;
		
		protected AbstractGameAnalyticsRequest(string userId, string sessionId, string buildString, string url, MessageEncrypter encrypter) {
			this.encrypter = encrypter;
			jsonObject = new JSONObject {
				{ UserId, userId }, {SessionId, sessionId}, {BuildString, buildString}
			};
			
			this.Url = url;
			headers = new List<Pair<string,string>>();
		}
		
		public string Url { get; protected set; }
		
		public IEnumerable<Pair<string, string>> Headers {
			get {
				return headers;	
			}
		}
		
		/// <summary>
		/// Null or empty text fails at once. GameAnalyticsResponse treats a null parse result as
		/// invalid JSON.
		/// </summary>
		public AnalyticsResponse GetResponse(string responseText) {
			if (string.IsNullOrEmpty(responseText)) {
				return new FailedAnalyticsResponse("Null or empty response");
			}
			var json = JSONObject.Parse(responseText);
			return new GameAnalyticsResponse(json);
		}
		
		public byte[] GetPostData() {
			return postData;
		}
		
		public void GenerateHeadersAndPostData()
		{
			// Clearing first keeps a single Authorization header when this runs more than once.
			headers.Clear();
			var data = GetData();
			headers.Add(Pair.Of(Authorization, encrypter.GetHash(data)));
			postData = Encoding.UTF8.GetBytes(data);
		}
		
		protected virtual string GetData()  {
			return this.jsonObject.ToString();
		}
		
		public JSONObject GetJSON()
		{
			return this.jsonObject;
		}
		
		
	}
}

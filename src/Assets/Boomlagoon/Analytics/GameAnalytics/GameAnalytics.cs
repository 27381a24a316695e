/*
 * GameAnalytics backend that queues events by kind and turns them into signed HTTP requests. The
 * constructor forms the base URL from the endpoint and the game key, ending in a slash so request
 * classes can append a category such as "error". It also builds one MessageEncrypter from the
 * secret key, which every request shares. GetAllRequests does not clear the queues;
 * AnalyticsController calls ClearEvents afterwards, so calling it twice without clearing repeats
 * events. GameAnalyticsResponse turns a response body into Ok and Error.
 */
using Boomlagoon.Analytics;
using System;
using System.Collections.Generic;
using Boomlagoon.Analytics.Event;
using Boomlagoon.Analytics.GameAnalytics.Request;
using Boomlagoon.Analytics.Request;
using Boomlagoon.Analytics.Response;
using Boomlagoon.Analytics.Event.Interface;

namespace Boomlagoon.Analytics.GameAnalytics
{
	public class GameAnalytics : Analytics
	{
		private const string GameAnalyticsEndPointUrl = "http://api.gameanalytics.com/1";
		
		private readonly string analyticsUrl;
		private readonly MessageEncrypter messageEncrypter;
		
		private readonly List<UserEvent> userEvents = new List<UserEvent>();
		private readonly List<DesignEvent> designEvents = new List<DesignEvent>();
		private readonly List<BusinessEvent> businessEvents = new List<BusinessEvent>();
		private readonly List<ErrorEvent> errorEvents = new List<ErrorEvent>();
		
		/* Public API */
		public GameAnalytics(string gameKey, string secretKey)
		{
			this.analyticsUrl = GameAnalyticsEndPointUrl + "/" + gameKey + "/";
			this.messageEncrypter = new MessageEncrypter(secretKey);
		}

		public void LogEvent(UserEvent uesrEvent)
		{
			userEvents.Add(uesrEvent);
		}

		public void LogEvent(DesignEvent designEvent)
		{
			designEvents.Add(designEvent);
		}

		public void LogEvent(BusinessEvent businessEvent)
		{
			businessEvents.Add(businessEvent);
		}

		public void LogEvent(ErrorEvent errorEvent)
		{
			errorEvents.Add(errorEvent);
		}
		
		/// <summary>
		/// Each user event becomes its own request, while design, business and error events are
		/// each packed into one bundle per kind. With 2 user, 3 design, 0 business and 1 error
		/// events, the list holds 2 user requests, then a design bundle, then an error bundle.
		/// </summary>
		public IEnumerable<AnalyticsRequest> GetAllRequests()
		{
			var userRequests = new List<AnalyticsRequest>();
			
			foreach (var userEvent in userEvents) {
				var request = new GameAnalyticsUserRequest(userEvent, analyticsUrl, messageEncrypter);
				request.GenerateHeadersAndPostData();
				userRequests.Add(request);
			}
			
			BundleRequests(designEvents, userRequests, (designEvent) => Utility.Convert(designEvent, analyticsUrl, messageEncrypter));
			BundleRequests(businessEvents, userRequests, (businessEvent) => new []{new GameAnalyticsBusinessRequest(businessEvent, analyticsUrl, messageEncrypter)});
			BundleRequests(errorEvents, userRequests, (errorEvent) => new []{new GameAnalyticsErrorRequest(errorEvent, analyticsUrl, messageEncrypter)});
			
			return userRequests;
		}
		
		/// <summary>
		/// An empty kind adds no bundle. One event may yield several requests, and headers and post
		/// data are generated once, after every request has been added to the bundle.
		/// </summary>
		private void BundleRequests<T>(ICollection<T> events, ICollection<AnalyticsRequest> requestList, Func<T, IEnumerable<AbstractGameAnalyticsRequest>> requestBuilder) where T : AnalyticsEvent
		{
			if (events.Count == 0) {
				return;
			}
			
			var bundle = new RequestBundle(messageEncrypter);
			foreach (var analyticsEvent in events) {
				var abstractRequests = requestBuilder(analyticsEvent);
				foreach (var abstractRequest in abstractRequests) {
					bundle.AddRequest(abstractRequest);
				}
			}
			bundle.GenerateHeadersAndPostData();
			requestList.Add(bundle);
		}
		
		public void ClearEvents()
		{
			userEvents.Clear();
			designEvents.Clear();
			businessEvents.Clear();
			errorEvents.Clear();
		}
	}
	
	
	/* Implementation */
	
	class GameAnalyticsResponse : AnalyticsResponse
	{
		public GameAnalyticsResponse(JSON.JSONObject responseJSON) {
			if (responseJSON == null) {
				Ok = false;
				Error = "Response not valid JSON";
				return;
			}
			// Ok is true only when a status field is present and equals "ok" ignoring case, as
			// "OK" would. A missing status or any other value gives Ok false.
			if (!responseJSON.ContainsKey("status") || !responseJSON.GetString("status").Equals("ok", StringComparison.InvariantCultureIgnoreCase)) {
				Ok = false;
				Error = "Status missing or not 'ok'";
				return;
			}
			Ok = true;
			Error = string.Empty;
		}

		public bool Ok { get; private set; }
		public string Error { get; private set; }
	}
}

namespace Boomlagoon.Analytics.GameAnalytics.Request
{
	/// <summary>
	/// Base of the requests that are tied to a named event.
	/// </summary>
	internal abstract class GeneralGameAnalyticsRequest : AbstractGameAnalyticsRequest
	{
		private const string EventId = "event_id";

		protected GeneralGameAnalyticsRequest(string userId, string sessionId, string buildString, string url, MessageEncrypter encrypter, string eventId) :
			base(userId, sessionId, buildString, url, encrypter)
		{
			jsonObject.Add(EventId, eventId);
		}
	}
}

using Boomlagoon.Analytics.Request;

namespace Boomlagoon.Analytics.GameAnalytics.Request
{
	/// <summary>
	/// Used to track design/balancing of the game. There is no fixed semantics.
	/// </summary>
	internal class GameAnalyticsDesignRequest : GeneralGameAnalyticsRequest
	{
		private const string DesignCategoryUrl = "design";
		private const string Value = "value";

		public GameAnalyticsDesignRequest(string userId, string sessionId, string buildString, string analyticsUrl, MessageEncrypter messageEncrypter, string eventId, float value) : 
			base(
				userId, 
				sessionId, 
				buildString, 
				analyticsUrl + DesignCategoryUrl, 
				messageEncrypter, 
				eventId
			)
		{
			jsonObject.Add(Value, (double)value);
		}
	}
}

/*
 * Helpers for design events. GetCompleteEventId joins the hierarchy and id with colons, so
 * ["level","boss"] and "kill" give "level:boss:kill". A null or empty hierarchy returns the id
 * unchanged. Convert makes one GameAnalyticsDesignRequest per entry of the event's Values, each
 * keyed by its full id.
 */
using System.Collections.Generic;
using Boomlagoon.Analytics.Event;
using Boomlagoon.Analytics.GameAnalytics.Request;

namespace Boomlagoon.Analytics.GameAnalytics
{
	internal static class Utility
	{
		private const string CategorySeparator = ":";

		public static string GetCompleteEventId(IList<string> categoryHierarchy, string eventId) {
			if (categoryHierarchy == null || categoryHierarchy.Count == 0) {
				return eventId;
			}
			return string.Join(CategorySeparator, categoryHierarchy) + CategorySeparator + eventId;
		}

		public static IEnumerable<AbstractGameAnalyticsRequest> Convert(DesignEvent designEvent, string analyticsUrl, MessageEncrypter messageEncrypter) {
			var requests = new List<AbstractGameAnalyticsRequest>();
			foreach (var entry in designEvent.Values) {
				requests.Add(new GameAnalyticsDesignRequest(
					designEvent.Session.User.UserId,
					designEvent.Session.SessionId,
					designEvent.BuildString,
					analyticsUrl,
					messageEncrypter,
					GetCompleteEventId(designEvent.CategoryHierarchy, entry.Key),
					entry.Value));
			}
			return requests;
		}
	}
}

/*
 * Ties a user to a session id, which is a fresh random GUID string for each instance.
 */
using System;
using Boomlagoon.Analytics.User;

namespace Boomlagoon.Analytics
{
	public class AnalyticsSession
	{
		public String SessionId { get; private set; }
		public AnalyticsUser User { get; private set; }

		public AnalyticsSession(AnalyticsUser user) {
			SessionId = Guid.NewGuid().ToString();
			User = user;
		}
	}
}

/*
 * A settable analytics user whose id is fixed at construction. String fields start empty, not
 * null, and gender starts as NotSpecified, so builders that skip unset values omit them. The other
 * fields keep their defaults.
 */
namespace Boomlagoon.Analytics.User
{
	public class BasicAnalyticsUser : AnalyticsUser
	{
		public BasicAnalyticsUser(string userId) {
			UserId = userId;
			Gender = UserGender.NotSpecified;
			Device = string.Empty;
			OSMajorVersion = string.Empty;
			OSMinorVersion = string.Empty;
			Language = string.Empty;
			IpAddress = string.Empty;
		}

		public string UserId { get; private set; }
		public UserGender Gender { get; set; }
		public int BirthYear { get; set; }
		public int FriendCount { get; set; }

		public string Device { get; set; }
		public string OSMajorVersion { get; set; }
		public string OSMinorVersion { get; set; }
		public Platform Platform { get; set; }
		public string Language { get; set; }

		public string IpAddress { get; set; }
	}
}

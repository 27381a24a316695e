/*
 * Builds the user-category request by sending the base the analytics url with "user" appended,
 * then adds the player's profile to the inherited jsonObject. Gender is sent only when specified,
 * as "M" for Male and "F" for any other value. Birth year is sent only when positive. Friend count
 * and platform are always sent, and each string field only when non-empty.
 */
using Boomlagoon.Analytics.Event;
using Boomlagoon.Analytics.User;

namespace Boomlagoon.Analytics.GameAnalytics.Request
{
	/// <summary>
	/// Used for tracking who the players are.
	/// </summary>
	internal class GameAnalyticsUserRequest : AbstractGameAnalyticsRequest
	{
		private const string UserCategoryUrl = "user";
		private const string Gender = "gender";
		private const string BirthYear = "birth_year";
		private const string FriendCount = "friend_count";
		private const string Platform = "platform";
		private const string Device = "device";
		private const string OSMajor = "os_major";
		private const string OSMinor = "os_minor";
		private const string Language = "language";
		private const string IpAddress = "ip_address";

		public GameAnalyticsUserRequest(UserEvent userEvent, string analyticsUrl, MessageEncrypter messageEncrypter) :
			base(
				userEvent.Session.User.UserId,
				userEvent.Session.SessionId,
				userEvent.BuildString,
				analyticsUrl + UserCategoryUrl,
				messageEncrypter
			)
		{
			AnalyticsUser user = userEvent.User;
			if (user.Gender != UserGender.NotSpecified) {
				jsonObject.Add(Gender, user.Gender == UserGender.Male ? "M" : "F");
			}
			if (user.BirthYear > 0) {
				jsonObject.Add(BirthYear, user.BirthYear);
			}
			jsonObject.Add(FriendCount, user.FriendCount);
			jsonObject.Add(Platform, user.Platform.ToString());
			AddIfSet(Device, user.Device);
			AddIfSet(OSMajor, user.OSMajorVersion);
			AddIfSet(OSMinor, user.OSMinorVersion);
			AddIfSet(Language, user.Language);
			AddIfSet(IpAddress, user.IpAddress);
		}

		/// <summary>
		/// Null and empty strings leave the key off the JSON entirely instead of sending an empty
		/// value.
		/// </summary>
		private void AddIfSet(string key, string value) {
			if (!string.IsNullOrEmpty(value)) {
				jsonObject.Add(key, value);
			}
		}
	}
}

/*
 * Request sending an error event's message and severity to the error category URL. Unlike business
 * and design requests, it derives straight from the base, so its body carries no event id.
 * Severity is sent as the enum name in lower case.
 */
using Boomlagoon.Analytics.Request;
using Boomlagoon.Analytics.Event.Interface;

namespace Boomlagoon.Analytics.GameAnalytics.Request
{
	/// <summary>
	/// Used for tracking system (as opposed to user) errors.
	/// </summary>
	internal class GameAnalyticsErrorRequest : AbstractGameAnalyticsRequest
	{
		private const string ErrorCategoryUrl = "error";
		private const string Message = "message";
		private const string Severity = "severity";

			
		public GameAnalyticsErrorRequest(ErrorEvent errorEvent, string analyticsUrl, MessageEncrypter messageEncrypter) : 
			base(
				errorEvent.Session.User.UserId, 
				errorEvent.Session.SessionId, 
				errorEvent.BuildString, 
				analyticsUrl + ErrorCategoryUrl, 
				messageEncrypter
			) 
		{
			jsonObject.Add(Message, errorEvent.Message);
			jsonObject.Add(Severity, errorEvent.Severity.ToString().ToLowerInvariant());
		}
	}
}

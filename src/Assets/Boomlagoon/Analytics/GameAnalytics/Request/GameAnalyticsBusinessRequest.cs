using Boomlagoon.Analytics.Event;
using Boomlagoon.Analytics.Request;

namespace Boomlagoon.Analytics.GameAnalytics.Request
{
	/// <summary>
	/// Used for tracking transactions.
	/// </summary>
	internal class GameAnalyticsBusinessRequest : GeneralGameAnalyticsRequest
	{
		private const string BusinessCategoryUrl = "business";
			
		/* Business events are specific to some kind of currency in some amount*/
		private const string Currency = "currency";
		/* The value of the amount, can be either negative (currency sink) or positive (currency source)*/
		private const string Amount = "amount";

		public GameAnalyticsBusinessRequest(BusinessEvent businessEvent, string analyticsUrl, MessageEncrypter messageEncrypter) : 
			base(
				businessEvent.Session.User.UserId, 
				businessEvent.Session.SessionId, 
				businessEvent.BuildString, 
				analyticsUrl + BusinessCategoryUrl, 
				messageEncrypter, 
				Utility.GetCompleteEventId(businessEvent.CategoryHierarchy, businessEvent.EventId)
			) 
		{
			jsonObject.Add(Currency, businessEvent.MoneyUsed.Currency.Code);
			jsonObject.Add(Amount, (double)businessEvent.MoneyUsed.AmountInCents);
		}
	}
}

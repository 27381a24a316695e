/*
 * An analytics response whose Ok is always false, carrying the given error text.
 */
namespace Boomlagoon.Analytics.Response
{
	public class FailedAnalyticsResponse : AnalyticsResponse
	{
		public FailedAnalyticsResponse(string error) {
			Error = error;
		}

		public bool Ok {
			get {
				return false;
			}
		}

		public string Error { get; private set; }
	}
}

/*
 * Holds one event's progress, claim, expiry and access-time state and turns it into JSON, renaming
 * event_id to eventId and claim to claimed.
 */
using Boomlagoon.JSON;

namespace Server.Functions
{
	public class OpEventElement
	{
		public double event_id;
		public double progress;
		public bool claim;
		public bool expired;
		public string access_time;
		public OpEventElement ()
		{
		}

		public JSONObject GenerateJson()
		{
				JSONObject my_json = new JSONObject {
					{"eventId", event_id},
					{"progress",progress},
					{"claimed", claim},
					{"expired",expired},
					{"access_time",access_time}
				};

				return my_json;
		}
	}
}

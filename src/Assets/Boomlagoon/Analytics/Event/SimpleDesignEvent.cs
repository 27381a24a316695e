/*
 * Design event holding named float values under a category hierarchy. The constructor copies the
 * given dictionary, so Add changes only this event's copy, and a null dictionary throws. The Build
 * helpers take Session and Build from the controller and swap a null hierarchy for an empty one.
 */
using System.Collections.Generic;

namespace Boomlagoon.Analytics.Event
{
	public class SimpleDesignEvent : AbstractGeneralEvent, DesignEvent
	{
		public IDictionary<string, float> Values { get; private set; }

		public SimpleDesignEvent(AnalyticsSession session, string buildString, IDictionary<string, float> values, string[] categoryHierarchy) : base(session, buildString, categoryHierarchy) {
			Values = new Dictionary<string, float>(values);
		}
		
		public SimpleDesignEvent(AnalyticsSession session, string buildString, IDictionary<string, float> values) : this(session, buildString, values, new string[0]) {
					
		}
		
		/// <summary>
		/// Overwrites an existing key and returns this event, so calls chain, as in Build(c,
		/// "Level").Add("time", 3f).Add("score", 10f).
		/// </summary>
		public SimpleDesignEvent Add(string key, float value) {
			Values[key] = value;
			return this;
		}
		
		public static SimpleDesignEvent Build(AnalyticsController controller, IDictionary<string, float> values, string[] categoryHierarchy) {
			return new SimpleDesignEvent(	controller.Session,
				   							controller.Build,
				   							values,
				        					categoryHierarchy ?? new string[0]);
		}
		
		public static SimpleDesignEvent Build(AnalyticsController controller, params string[] categoryHierarchy) {
			return new SimpleDesignEvent(	controller.Session,
			                             	controller.Build,
			                            	new Dictionary<string, float>(),
											categoryHierarchy ?? new string[0]);
		}
	}
}

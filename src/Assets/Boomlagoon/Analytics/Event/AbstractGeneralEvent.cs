/*
 * Adds a category hierarchy to events. The array is stored without copying, so later changes by
 * the caller show through CategoryHierarchy.
 */
using System.Collections.Generic;

namespace Boomlagoon.Analytics.Event
{
	public abstract class AbstractGeneralEvent : AbstractAnalyticsEvent
	{
		private readonly string[] categoryHierarchy;
		
		protected AbstractGeneralEvent(AnalyticsSession session, string buildString, string[] categoryHierarchy) : base(session, buildString) {
			this.categoryHierarchy = categoryHierarchy;
		}

		public virtual IList<string> CategoryHierarchy {
			get {
					return categoryHierarchy;
			}
		}
	}
}

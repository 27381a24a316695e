/*
 * Declares an analytics event that also exposes a list of category hierarchy names.
 */
using System.Collections.Generic;

namespace Assets.valrara.Analytics.Event
{
	public interface GeneralEvent: Boomlagoon.Analytics.Event.AnalyticsEvent
	{
		IList<string> CategoryHierarchy {
			get;
		}
	}
}

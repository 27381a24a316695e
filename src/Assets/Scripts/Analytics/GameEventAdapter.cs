/*
 * Wraps one game event count into an analytics design event for the given session and build.
 */
using System.Collections.Generic;
using Boomlagoon.Analytics;
using Boomlagoon.Analytics.Event;

namespace Boomlagoon.Monsu.Analytics
{
    /// <summary>
    /// Turns the game's own event counts into analytics design events.
    /// </summary>
    static class GameEventAdapter
    {
        private const string GameEventCategory = "game_events";

        public static DesignEvent ConvertToDesignEvent(GameEvent gameEvent, int timesOccurred, AnalyticsSession session, string buildString)
        {
            // The key is the enum member name and the value is its count. For example, three jumps
            // give {"Jump": 3} under "game_events".
            var values = new Dictionary<string, float> { { gameEvent.ToString(), timesOccurred } };
            return new SimpleDesignEvent(session, buildString, values, new[] { GameEventCategory });
        }
    }
}

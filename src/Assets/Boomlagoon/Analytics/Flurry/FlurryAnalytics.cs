/*
 * Backend that queues events in four lists by kind. On GetAllRequests it walks the design,
 * business and error events through the private Flurry_ helpers instead of building HTTP requests.
 * User events are queued and cleared but never read. The queues are cleared at the end of
 * GetAllRequests and an empty list is returned, so the controller dispatches nothing for this
 * backend.
 */
using Boomlagoon.Analytics;
using Boomlagoon.Analytics.Request;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.Analytics.Event;
using Boomlagoon.Analytics.Event.Interface;

namespace Boomlagoon.Analytics.Flurry
{
	internal class FlurryAnalytics : Analytics
	{
		private readonly List<UserEvent> userEvents = new List<UserEvent>();
		private readonly List<DesignEvent> designEvents = new List<DesignEvent>();
		private readonly List<BusinessEvent> businessEvents = new List<BusinessEvent>();
		private readonly List<ErrorEvent> errorEvents = new List<ErrorEvent>();
		
		public FlurryAnalytics()
		{
		}
		
		private void Flurry_AddToDictionary(string key, string value) {
		}
		
		private void Flurry_SendEventWithDictionary(string eventId) {
		}
		
		private void Flurry_LogError(string error) {
		}
		
		public void LogEvent(UserEvent userEvent)
		{
			userEvents.Add(userEvent);
		}
		
		public void LogEvent(DesignEvent designEvent)
		{
			designEvents.Add(designEvent);
		}
		
		public void LogEvent(BusinessEvent businessEvent)
		{
			businessEvents.Add(businessEvent);
		}
		
		public void LogEvent(ErrorEvent errorEvent)
		{
			errorEvents.Add(errorEvent);
		}
		
		public IEnumerable<AnalyticsRequest> GetAllRequests()
		{
			foreach (var designEvent in designEvents) {
				string eventId;
				// The first hierarchy entry names the event, or "undefined" when the hierarchy is
				// empty, and each later entry is added as a key with value "1". For
				// ["Level","Boss","Hard"] the event is "Level" with Boss=1 and Hard=1, followed by
				// the float values as strings.
				if (designEvent.CategoryHierarchy.Count == 0) {
					eventId = "undefined";
				}
				else {
					eventId = designEvent.CategoryHierarchy[0];
				}
				
				for (var i=1 ; i<designEvent.CategoryHierarchy.Count ; i++) {
					Flurry_AddToDictionary(designEvent.CategoryHierarchy[i], "1");
				}
				
				foreach (var pair in designEvent.Values) {
					Flurry_AddToDictionary(pair.Key, pair.Value.ToString());
				}
				Flurry_SendEventWithDictionary(eventId);
			}
			
			foreach (var businessEvent in businessEvents) {
				Flurry_AddToDictionary("Currency", businessEvent.MoneyUsed.Currency.ToString());
				// Amount is passed as the integer cents value, not converted to whole units.
				Flurry_AddToDictionary("Amount", businessEvent.MoneyUsed.AmountInCents.ToString());
				Flurry_AddToDictionary("SequenceNumber", businessEvent.SequenceNumber.ToString());
				
				Flurry_SendEventWithDictionary(businessEvent.EventId);
			}
			
			foreach (var errorEvent in errorEvents) {
				Flurry_LogError(errorEvent.Message);
			}
			
			ClearEvents();
			
			return new List<AnalyticsRequest>();
		}
		
		public void ClearEvents()
		{
			userEvents.Clear();
			designEvents.Clear();
			businessEvents.Clear();
			errorEvents.Clear();
		}
	}
}

/*
 * Records which customizations are owned, kept in BoomPrefs as a name-to-number JSON object. The
 * singleton loads it on construction, and SaveCustomizations writes it back.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Server.Functions {
	public class CustomizationStorage : BaseStorage {
		#region manage storage class
		//==========================================
		private static CustomizationStorage ms_this;
		public static CustomizationStorage Instance {
			get {
				if (ms_this == null) {
					ms_this = new CustomizationStorage();
				}
				return ms_this;
			}
		}
		// constructor
		public CustomizationStorage() {
			this.ownedCustonmizations = new Dictionary<string, double>();
			// load from disk
			string cStates = BoomPrefs.GetString("customizationsServer");
			if (! string.IsNullOrEmpty(cStates)) {
				JSONObject arr = JSONObject.Parse(cStates);
				foreach (KeyValuePair<string,JSONValue> kvp in arr) {
					this.ownedCustonmizations.Add(kvp.Key, kvp.Value.Number);
				}
			}
		}
		#endregion
		#region property
		public Dictionary<string, double> ownedCustonmizations;

		#endregion
		#region save load

		public void SaveCustomizations() {
			BoomPrefs.SetString("customizationsServer", this.GenerateJsonObject().ToString());
		}


		/// {"cosmetics":{"Portrait 9":1,"Hat 11":1,"Hair 9":1,"Hair 7":1,"Portrait 12":1,"Portrait 8":1,"Hat Back 13":1,"Portrait 11":1,"Hat 17":1,"Hat Back 18":1,"Hat Back 9":1,"Hair 13":1,"Portrait 13":1,"Hat Back 12":1,"Hat Back 11":1,"Hat 15":1,"Hat 10":1},"save":{"hasPlayed":true,"completionTimeSinceLastReset":537753}}
		public JSONObject GenerateJsonObject() {
			JSONObject jsonObj = new JSONObject();
			foreach (KeyValuePair<string, double> kvp in this.ownedCustonmizations) {
				jsonObj.Add(kvp.Key, new JSONValue(kvp.Value));
			}
			return jsonObj;
		}
		/// <summary>
		/// A new name is stored with value 1, and a name already present keeps its stored value.
		/// </summary>
		public void AddNewCustomization(string name) {
			if (! this.ownedCustonmizations.ContainsKey(name)) {
				this.ownedCustonmizations.Add(name, 1);
			}
		}
		#endregion
	}
}

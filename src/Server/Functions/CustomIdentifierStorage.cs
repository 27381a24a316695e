/*
 * Holds named numeric values, stored in BoomPrefs as one flat JSON object that maps each name to
 * its number. The singleton's constructor loads the object, and SaveCustomIdentifiers rewrites all
 * of it.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Server.Functions {
	public class CustomIdentifierStorage : BaseStorage {
		#region manage storage class
		//==========================================
		private static CustomIdentifierStorage ms_this;
		public static CustomIdentifierStorage Instance {
			get {
				if (ms_this == null) {
					ms_this = new CustomIdentifierStorage();
				}
				return ms_this;
			}
		}
		// constructor
		public CustomIdentifierStorage() {
			this.customIdentifiersDict = new Dictionary<string, double>();
			// load from disk
			string cStates = BoomPrefs.GetString("customIdentifiersServer");
			if (! string.IsNullOrEmpty(cStates)) {
				JSONObject arr = JSONObject.Parse(cStates);
				foreach (KeyValuePair<string,JSONValue> kvp in arr) {
					string key = kvp.Key;
					double val = kvp.Value.Number;
					this.customIdentifiersDict.Add(key, val);
				}
			}
		}
		#endregion
		#region property

		/// <summary>
		/// The field is public, so callers can replace it or set it to null; SetCustomIdentifier
		/// recreates it when it is null.
		/// </summary>
		public Dictionary<string, double> customIdentifiersDict;

		#endregion

		#region save load
		public void SaveCustomIdentifiers() {
			BoomPrefs.SetString("customIdentifiersServer", this.GenerateJsonObject().ToString());
		}


		public JSONObject GenerateJsonObject() {
			JSONObject jsonObj = new JSONObject();
			foreach (KeyValuePair<string, double> kvp in this.customIdentifiersDict) {
				jsonObj.Add(kvp.Key, new JSONValue(kvp.Value));
			}
			return jsonObj;
		}
		/// <summary>
		/// Overwrites any existing value for the name.
		/// </summary>
		public void SetCustomIdentifier(string name, double amount) {
			if (this.customIdentifiersDict == null) {
				this.customIdentifiersDict = new Dictionary<string, double>();
			}
			this.customIdentifiersDict[name] = amount;
		}
		#endregion
	}
}

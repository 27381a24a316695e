/*
 * Tracks amounts of named consumables on the server side. The singleton loads them from BoomPrefs
 * on first use and writes them back only when SaveConsumables is called. Amounts are added per
 * name and reduced in batches from a JSON array of consumableId/amount objects, the same layout
 * that GenerateJsonArray produces and the constructor reads.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

namespace Server.Functions {
	public class ConsumableStorage {
		#region manage storage class
		//==========================================
		private static ConsumableStorage ms_this;
		public static ConsumableStorage Instance {
			get {
				if (ms_this == null) {
					ms_this = new ConsumableStorage();
				}
				return ms_this;
			}
		}
		// constructor
		public ConsumableStorage() {
			this.ownedConsumables = new Dictionary<string, double>();
			// load from disk
			string cStates = BoomPrefs.GetString("ownedConsumablesServer");
			if (! string.IsNullOrEmpty(cStates)) {
				JSONArray arr = JSONArray.Parse(cStates);
				for (int i = 0; i < arr.Length; i++) {
					JSONObject json = arr[i].Obj;
					// Add throws if the saved array repeats a consumableId.
					this.ownedConsumables.Add(json.GetString("consumableId"), json.GetNumber("amount"));
				}
			}
		}
		#endregion
		#region property
		private Dictionary<string, double> ownedConsumables;

		#endregion

		#region save load
		public void SaveConsumables() {
			JSONArray jsonArray = this.GenerateJsonArray();
			BoomPrefs.SetString("ownedConsumablesServer", jsonArray.ToString());
		}


		/// {"consumableStates":[{"consumableId":"gold","amount":21530.4},{"consumableId":"gems","amount":28553.6}]}
		public JSONArray GenerateJsonArray() {
			JSONArray jsonArray = new JSONArray();
			foreach (KeyValuePair<string, double> kvp in this.ownedConsumables) {
				JSONObject json = new JSONObject();
				json.Add("consumableId", new JSONValue(kvp.Key));
				json.Add("amount", new JSONValue(kvp.Value));
				jsonArray.Add(new JSONValue(json));
			}
			return jsonArray;
		}

		/// <summary>
		/// Each entry is applied on its own. Unknown ids and reductions that would go below zero
		/// are skipped rather than clamped; for example, owning 5 and using 7 leaves 5.
		/// </summary>
		public void ReduceCunsumables(JSONArray usedConsumables) {
			for (int i = 0; i < usedConsumables.Length; i++) {
				JSONObject unityJson = usedConsumables[i].Obj;
				string id = unityJson.GetString("consumableId");
				double amount = unityJson.GetNumber("amount");
				if (amount == 0) {
					// amout 0 means that can't reduce, because player didn't use this cunsumable.
					continue;
				}
				if (! this.ownedConsumables.ContainsKey(id)) {
					continue;
				} else {
					double curAmout = this.ownedConsumables[id] - amount;
					if (curAmout < 0) {
						continue;
					}
					this.ownedConsumables[id] = curAmout;
				}
			}

		}
		/// <summary>
		/// An unknown name starts at amount, and a known one adds amount to its total. Without an
		/// argument, three are added.
		/// </summary>
		public void AddConsumables(string name, double amount = 3) {
			if (! this.ownedConsumables.ContainsKey(name)) {
				this.ownedConsumables.Add(name, amount);
			} else {
				double cAmount = this.ownedConsumables[name];
				this.ownedConsumables[name] = cAmount + amount;
			}
		}
		#endregion
	}
}

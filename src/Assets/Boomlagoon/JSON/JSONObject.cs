/*
 * A string-keyed map of JSONValue entries. Add and the indexer setter overwrite an existing key
 * and store null as an explicit JSON null. GetValue and the indexer getter return null for a
 * missing key. The typed getters fall back when the key is missing or holds another type: null for
 * string, object and array, 0 for number, and false for boolean. Parse returns null unless the
 * text parses to an object.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Boomlagoon.JSON
{
	public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
	{
		private readonly Dictionary<string, JSONValue> values = new Dictionary<string, JSONValue>();

		public JSONObject() {
		}

		public JSONObject(JSONObject other) {
			if (other != null) {
				foreach (var pair in other.values) {
					// The copy keeps every key and wraps each value in a new JSONValue built from
					// the original.
					values[pair.Key] = new JSONValue(pair.Value);
				}
			}
		}

		public JSONValue this[string key] {
			get { return GetValue(key); }
			set { values[key] = value ?? new JSONValue(JSONValueType.Null); }
		}

		public int Count {
			get { return values.Count; }
		}

		public void Add(string key, JSONValue value) {
			values[key] = value ?? new JSONValue(JSONValueType.Null);
		}

		public void Add(KeyValuePair<string, JSONValue> pair) {
			Add(pair.Key, pair.Value);
		}

		public bool ContainsKey(string key) {
			return values.ContainsKey(key);
		}

		public void Remove(string key) {
			values.Remove(key);
		}

		public void Clear() {
			values.Clear();
		}

		public JSONValue GetValue(string key) {
			JSONValue value;
			values.TryGetValue(key, out value);
			return value;
		}

		public string GetString(string key) {
			var value = GetValue(key);
			return value != null && value.Type == JSONValueType.String ? value.Str : null;
		}

		public double GetNumber(string key) {
			var value = GetValue(key);
			return value != null && value.Type == JSONValueType.Number ? value.Number : 0;
		}

		public bool GetBoolean(string key) {
			var value = GetValue(key);
			return value != null && value.Type == JSONValueType.Boolean && value.Boolean;
		}

		public JSONObject GetObject(string key) {
			var value = GetValue(key);
			return value != null && value.Type == JSONValueType.Object ? value.Obj : null;
		}

		public JSONArray GetArray(string key) {
			var value = GetValue(key);
			return value != null && value.Type == JSONValueType.Array ? value.Array : null;
		}

		public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator() {
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public static JSONObject Parse(string text) {
			JSONValue value = JSONValue.Parse(text);
			return value != null && value.Type == JSONValueType.Object ? value.Obj : null;
		}

		public override string ToString() {
			var builder = new StringBuilder();
			Write(builder);
			return builder.ToString();
		}

		internal void Write(StringBuilder builder) {
			builder.Append('{');
			bool first = true;
			// Pairs are written in Dictionary enumeration order, which is not guaranteed to match
			// insertion order, with commas between pairs.
			foreach (var pair in values) {
				if (!first) {
					builder.Append(',');
				}
				first = false;
				JSONValue.WriteString(builder, pair.Key);
				builder.Append(':');
				pair.Value.Write(builder);
			}
			builder.Append('}');
		}
	}
}

/*
 * An ordered list of JSONValue elements. The indexer setter and Add store a null as an explicit
 * JSON null value. Remove ignores out-of-range indexes. The copy constructor wraps each element in
 * a new JSONValue built from it. Parse returns null unless the text parses to an array. ToString
 * writes the elements in order, with commas between them and no other separators.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Boomlagoon.JSON
{
	public class JSONArray : IEnumerable<JSONValue>
	{
		private readonly List<JSONValue> values = new List<JSONValue>();

		public JSONArray() {
		}

		public JSONArray(JSONArray other) {
			if (other != null) {
				foreach (var value in other.values) {
					values.Add(new JSONValue(value));
				}
			}
		}

		public JSONValue this[int index] {
			get { return values[index]; }
			set { values[index] = value ?? new JSONValue(JSONValueType.Null); }
		}

		public int Length {
			get { return values.Count; }
		}

		public void Add(JSONValue value) {
			values.Add(value ?? new JSONValue(JSONValueType.Null));
		}

		public void Remove(int index) {
			if (index >= 0 && index < values.Count) {
				values.RemoveAt(index);
			}
		}

		public void Clear() {
			values.Clear();
		}

		public IEnumerator<JSONValue> GetEnumerator() {
			return values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		public static JSONArray Parse(string text) {
			JSONValue value = JSONValue.Parse(text);
			return value != null && value.Type == JSONValueType.Array ? value.Array : null;
		}

		public override string ToString() {
			var builder = new StringBuilder();
			Write(builder);
			return builder.ToString();
		}

		internal void Write(StringBuilder builder) {
			builder.Append('[');
			for (int i = 0; i < values.Count; i++) {
				if (i > 0) {
					builder.Append(',');
				}
				values[i].Write(builder);
			}
			builder.Append(']');
		}
	}
}

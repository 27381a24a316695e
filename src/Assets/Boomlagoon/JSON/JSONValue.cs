/*
 * Converts between JSON text and a tree of values, each value holding one kind of data chosen by
 * its Type. Writing goes through Write, which appends to one shared StringBuilder and hands object
 * and array values to their own Write. Parsing starts at Parse, which calls ParseValue with a
 * position passed by ref; the object, array, string and number parsers each move that position
 * forward and call ParseValue again for nested values. Any malformed input makes the parsers
 * return null, and that null is passed all the way up.
 */
using System.Globalization;
using System.Text;

namespace Boomlagoon.JSON
{
	public class JSONValue
	{
		public JSONValue(JSONValueType type) {
			Type = type;
		}

		/// <summary>
		/// A null string gives a Null value, not a String value, so the implicit conversion of a
		/// null string also gives Null.
		/// </summary>
		public JSONValue(string str) {
			if (str == null) {
				Type = JSONValueType.Null;
				return;
			}
			Type = JSONValueType.String;
			Str = str;
		}

		public JSONValue(double number) {
			Type = JSONValueType.Number;
			Number = number;
		}

		public JSONValue(bool boolean) {
			Type = JSONValueType.Boolean;
			Boolean = boolean;
		}

		public JSONValue(JSONObject obj) {
			if (obj == null) {
				Type = JSONValueType.Null;
				return;
			}
			Type = JSONValueType.Object;
			Obj = obj;
		}

		public JSONValue(JSONArray array) {
			if (array == null) {
				Type = JSONValueType.Null;
				return;
			}
			Type = JSONValueType.Array;
			Array = array;
		}

		/// <summary>
		/// Builds new JSONObject and JSONArray instances from the source's, so the copy does not
		/// hold the same containers. A null argument throws NullReferenceException.
		/// </summary>
		public JSONValue(JSONValue value) {
			Type = value.Type;
			Str = value.Str;
			Number = value.Number;
			Boolean = value.Boolean;
			Obj = value.Obj == null ? null : new JSONObject(value.Obj);
			Array = value.Array == null ? null : new JSONArray(value.Array);
		}

		public JSONValueType Type { get; private set; }
		public string Str { get; set; }
		public double Number { get; set; }
		public bool Boolean { get; set; }
		public JSONObject Obj { get; set; }
		public JSONArray Array { get; set; }

		public static implicit operator JSONValue(string str) {
			return new JSONValue(str);
		}

		public static implicit operator JSONValue(double number) {
			return new JSONValue(number);
		}

		public static implicit operator JSONValue(bool boolean) {
			return new JSONValue(boolean);
		}

		public static implicit operator JSONValue(JSONObject obj) {
			return new JSONValue(obj);
		}

		public static implicit operator JSONValue(JSONArray array) {
			return new JSONValue(array);
		}

		public override string ToString() {
			var builder = new StringBuilder();
			Write(builder);
			return builder.ToString();
		}

		/// <summary>
		/// Appends rather than returning a string, so nested objects and arrays can all write into
		/// the builder that ToString created.
		/// </summary>
		internal void Write(StringBuilder builder) {
			switch (Type) {
				case JSONValueType.String:
					WriteString(builder, Str);
					break;
				case JSONValueType.Number:
					// JSON has no literal for NaN or infinity, so these values are written as null
					// and read back as the Null type, not as a number.
					if (double.IsNaN(Number) || double.IsInfinity(Number)) {
						builder.Append("null");
					} else {
						// The "R" round-trip format with the invariant culture always uses '.' as
						// the decimal point and gives digits that parse back to the same double.
						builder.Append(Number.ToString("R", CultureInfo.InvariantCulture));
					}
					break;
				case JSONValueType.Boolean:
					builder.Append(Boolean ? "true" : "false");
					break;
				case JSONValueType.Object:
					Obj.Write(builder);
					break;
				case JSONValueType.Array:
					Array.Write(builder);
					break;
				default:
					builder.Append("null");
					break;
			}
		}

		internal static void WriteString(StringBuilder builder, string str) {
			builder.Append('"');
			foreach (char c in str) {
				switch (c) {
					case '"': builder.Append("\\\""); break;
					case '\\': builder.Append("\\\\"); break;
					case '\b': builder.Append("\\b"); break;
					case '\f': builder.Append("\\f"); break;
					case '\n': builder.Append("\\n"); break;
					case '\r': builder.Append("\\r"); break;
					case '\t': builder.Append("\\t"); break;
					default:
						if (c < ' ') {
							builder.Append("\\u").Append(((int)c).ToString("x4"));
						} else {
							builder.Append(c);
						}
						break;
				}
			}
			builder.Append('"');
		}

		/// <summary>
		/// Returns null for null or empty text and for any malformed input, rather than throwing.
		/// </summary>
		internal static JSONValue Parse(string text) {
			if (string.IsNullOrEmpty(text)) {
				return null;
			}
			int position = 0;
			JSONValue value = ParseValue(text, ref position);
			if (value == null) {
				return null;
			}
			SkipWhitespace(text, ref position);
			// The whole text must be used up. For "[1] x" the array ends at position 3, whitespace
			// is skipped to position 4, and 4 is not the length 5, so the result is null.
			return position == text.Length ? value : null;
		}

		private static void SkipWhitespace(string text, ref int position) {
			while (position < text.Length && (text[position] == ' ' || text[position] == '\t' || text[position] == '\n' || text[position] == '\r')) {
				position++;
			}
		}

		private static JSONValue ParseValue(string text, ref int position) {
			SkipWhitespace(text, ref position);
			if (position >= text.Length) {
				return null;
			}
			char c = text[position];
			if (c == '{') {
				return ParseObject(text, ref position);
			}
			if (c == '[') {
				return ParseArray(text, ref position);
			}
			if (c == '"') {
				string str = ParseString(text, ref position);
				return str == null ? null : new JSONValue(str);
			}
			// A leading '+' or '.' does not match here, so such numbers are rejected.
			if (c == '-' || (c >= '0' && c <= '9')) {
				return ParseNumber(text, ref position);
			}
			if (Matches(text, ref position, "true")) {
				return new JSONValue(true);
			}
			if (Matches(text, ref position, "false")) {
				return new JSONValue(false);
			}
			if (Matches(text, ref position, "null")) {
				return new JSONValue(JSONValueType.Null);
			}
			return null;
		}

		private static bool Matches(string text, ref int position, string word) {
			// Compares at most word.Length characters from position. Near the end of the text the
			// shorter remainder does not match, so no bounds check is needed.
			if (string.CompareOrdinal(text, position, word, 0, word.Length) != 0) {
				return false;
			}
			position += word.Length;
			return true;
		}

		private static JSONValue ParseObject(string text, ref int position) {
			var obj = new JSONObject();
			position++;
			SkipWhitespace(text, ref position);
			// An empty object is handled before the loop, because the loop needs a key after every
			// '{' or ','.
			if (position < text.Length && text[position] == '}') {
				position++;
				return new JSONValue(obj);
			}
			while (true) {
				SkipWhitespace(text, ref position);
				if (position >= text.Length || text[position] != '"') {
					return null;
				}
				string key = ParseString(text, ref position);
				if (key == null) {
					return null;
				}
				SkipWhitespace(text, ref position);
				if (position >= text.Length || text[position] != ':') {
					return null;
				}
				position++;
				JSONValue value = ParseValue(text, ref position);
				if (value == null) {
					return null;
				}
				// The value is added only after it has been parsed in full. Any failure before
				// that point throws away the whole partly built object.
				obj.Add(key, value);
				SkipWhitespace(text, ref position);
				if (position >= text.Length) {
					return null;
				}
				if (text[position] == ',') {
					position++;
				} else if (text[position] == '}') {
					position++;
					return new JSONValue(obj);
				} else {
					return null;
				}
			}
		}

		private static JSONValue ParseArray(string text, ref int position) {
			var array = new JSONArray();
			position++;
			SkipWhitespace(text, ref position);
			if (position < text.Length && text[position] == ']') {
				position++;
				return new JSONValue(array);
			}
			while (true) {
				JSONValue value = ParseValue(text, ref position);
				if (value == null) {
					return null;
				}
				array.Add(value);
				SkipWhitespace(text, ref position);
				if (position >= text.Length) {
					return null;
				}
				if (text[position] == ',') {
					position++;
				} else if (text[position] == ']') {
					position++;
					return new JSONValue(array);
				} else {
					return null;
				}
			}
		}

		/// <summary>
		/// Expects position to be on the opening quote and leaves it just past the closing quote.
		/// It returns null if the text ends before the closing quote.
		/// </summary>
		private static string ParseString(string text, ref int position) {
			var builder = new StringBuilder();
			position++;
			while (position < text.Length) {
				char c = text[position++];
				if (c == '"') {
					return builder.ToString();
				}
				if (c != '\\') {
					builder.Append(c);
					continue;
				}
				// A backslash as the last character of the text cannot start a valid escape.
				if (position >= text.Length) {
					return null;
				}
				char escaped = text[position++];
				switch (escaped) {
					case '"': builder.Append('"'); break;
					case '\\': builder.Append('\\'); break;
					case '/': builder.Append('/'); break;
					case 'b': builder.Append('\b'); break;
					case 'f': builder.Append('\f'); break;
					case 'n': builder.Append('\n'); break;
					case 'r': builder.Append('\r'); break;
					case 't': builder.Append('\t'); break;
					case 'u':
						int code;
						if (position + 4 > text.Length || !int.TryParse(text.Substring(position, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code)) {
							return null;
						}
						builder.Append((char)code);
						position += 4;
						break;
					default:
						return null;
				}
			}
			return null;
		}

		private static JSONValue ParseNumber(string text, ref int position) {
			int start = position;
			// Takes the longest run of number-like characters and lets double.TryParse decide if
			// it is valid. For "12.5e3," the run is "12.5e3", which gives 12500, and parsing stops
			// at the comma.
			while (position < text.Length && "+-0123456789.eE".IndexOf(text[position]) >= 0) {
				position++;
			}
			double number;
			if (!double.TryParse(text.Substring(start, position - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
				return null;
			}
			return new JSONValue(number);
		}
	}
}

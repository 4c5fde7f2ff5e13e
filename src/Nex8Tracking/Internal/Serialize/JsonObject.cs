using System.Collections.Generic;
using System.Text;

namespace Nex8Tracking.Internal.Serialize
{
	/// <summary>
	/// Writes JSON in the key insertion order of a Dictionary, which callers should not rely on.
	/// </summary>
	public class JsonObject : IJsonSerializer
	{
		private Dictionary<string, object> keyValuePairs;

		public JsonObject ()
		{
			keyValuePairs = new Dictionary<string, object>();
		}

		internal void Put (string key, object value)
		{
			keyValuePairs [key] = value;
		}

		/// <summary>
		/// With no keys the result is an empty string, not "{}"; a nested empty object therefore
		/// leaves nothing after its key.
		/// </summary>
		public string ToJsonString ()
		{
			if (keyValuePairs.Count == 0) {
				return string.Empty;
			}

			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			foreach (KeyValuePair<string, object> kvp in keyValuePairs)
			{
				// Keys are the fixed short codes and are written as they are; string values are
				// escaped.
				sb.Append("\"" + kvp.Key + "\"");
				sb.Append(": ");
				object val = kvp.Value;

				// int, float and double are written bare with a point for decimals, and null as
				// null; long, decimal and bool fall through every branch and leave just "key":
				// followed by the comma.
				if (IsNumericValue(val)) {
					sb.Append(System.Convert.ToString(val, System.Globalization.CultureInfo.InvariantCulture));
				}
				else if (val is string) {
					sb.Append("\"" + Escape((string)val) + "\"");
				} 
				else if (val is IJsonSerializer) {
					sb.Append (((IJsonSerializer)val).ToJsonString ());
				}
				else if (val == null) {
					sb.Append("null");
				}

				sb.Append(",");
			}
			// Drops the trailing comma left by the last entry; safe because the empty case
			// returned earlier.
			sb.Remove(sb.Length - 1, 1);
			sb.Append("}");
			return sb.ToString();
		}

		/// <summary>
		/// Quotes and backslashes get a backslash, control characters such as a newline a \u escape.
		/// </summary>
		private static string Escape (string value)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in value)
			{
				if (c == '"' || c == '\\') {
					sb.Append('\\').Append(c);
				}
				else if (c < ' ') {
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				}
				else {
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		private static bool IsNumericValue (object value)
		{
			return value is int
				|| value is float
				|| value is double;
		}
	}
}

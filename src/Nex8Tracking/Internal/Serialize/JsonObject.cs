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
				// Keys and string values are wrapped in quotes without escaping, so quotes or
				// backslashes inside them pass through unchanged.
				sb.Append("\"" + kvp.Key + "\"");
				sb.Append(": ");
				object val = kvp.Value;

				// Only int, float and double are written bare; long, decimal, bool and null fall
				// through every branch and leave just "key": followed by the comma.
				if (IsNumericValue(val)) {
					sb.Append(val);
				}
				else if (val is string) {
					sb.Append("\"" + val + "\"");
				} 
				else if (val is IJsonSerializer) {
					sb.Append (((IJsonSerializer)val).ToJsonString ());
				}

				sb.Append(",");
			}
			// Drops the trailing comma left by the last entry; safe because the empty case
			// returned earlier.
			sb.Remove(sb.Length - 1, 1);
			sb.Append("}");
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

/*
 * Serializes a read-only list of JsonObject as a JSON array by joining each element's ToJsonString
 * with commas, so two items give [{…},{…}]. An empty list yields an empty string rather than [].
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Nex8Tracking.Internal.Serialize
{
	class JsonObjectArray : ReadOnlyCollection<JsonObject>, IJsonSerializer
	{
		internal JsonObjectArray (List<JsonObject> list) : base(list)
		{
		}

		public string ToJsonString ()
		{
			if (Count == 0) {
				return string.Empty;
			}

			StringBuilder sb = new StringBuilder();
			sb.Append("[");
			foreach (JsonObject jsonObj in this)
			{
				sb.Append(jsonObj.ToJsonString());
				sb.Append(",");
			}
			sb.Remove(sb.Length - 1, 1);
			sb.Append("]");
			return sb.ToString();
		}
	}
}

// Stand-in for MiniJSON: Json.Deserialize reads JSON text into plain objects. The parsing is done
// by System.Text.Json; objects become Dictionary<string, object>, arrays List<object>, integral
// numbers long, other numbers double, and true/false, strings and null themselves. Invalid JSON
// gives null.
using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize (string json)
		{
			if (json == null) {
				return null;
			}
			try {
				using (var document = JsonDocument.Parse (json)) {
					return convert (document.RootElement);
				}
			} catch (JsonException) {
				return null;
			}
		}

		static object convert (JsonElement element)
		{
			switch (element.ValueKind) {
			case JsonValueKind.Object:
				var dict = new Dictionary<string, object> ();
				foreach (var property in element.EnumerateObject ()) {
					dict [property.Name] = convert (property.Value);
				}
				return dict;
			case JsonValueKind.Array:
				var list = new List<object> ();
				foreach (var item in element.EnumerateArray ()) {
					list.Add (convert (item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString ();
			case JsonValueKind.Number:
				long integral;
				if (element.TryGetInt64 (out integral)) {
					return integral;
				}
				return element.GetDouble ();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}
	}
}

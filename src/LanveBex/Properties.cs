using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using MiniJSON;

namespace LanveBex
{
	/// <summary>
	/// Remote settings (properties.dat), in the MiniJSON shape.
	/// </summary>
	public class Properties
	{
		static Dictionary<string, object> dataDict;

		/// <summary>
		/// Analytics custom dimensions (index → value) from "dimensions"; empty when there are
		/// none or nothing is loaded yet.
		/// </summary>
		public static Dictionary<int, string> Dimensions {
			get {
				var dimensions = new Dictionary<int, string> ();
				var source = GetData<Dictionary<string, object>> ("dimensions");
				if (source != null) {
					foreach (var pair in source) {
						dimensions [int.Parse (pair.Key)] = pair.Value.ToString ();
					}
				}
				return dimensions;
			}
		}

		/// <summary> データ読み込み </summary>
		public static void LoadData (System.Action onComplete, bool fromLocalData = false)
		{
			var savedData = DataSerializer.GetData<Dictionary<string, object>> (DataKeys.Properties.ToString ());
			// The saved copy is used only when asked for and when one exists.
			if (fromLocalData && savedData != null) {
				dataDict = savedData;
				onComplete ();
				return;
			}

			var link = "https://downloads.example/gogocat/production/properties.dat";
			DataDownload.Create (link).SetOnLoaded (text => {
				// On a null or unparseable download, onComplete is never called (it retries).
				if (text == null) {
					return false;
				}

				try {
					var parsed = Json.Deserialize (text) as Dictionary<string, object>;
					if (parsed == null) {
						return false;
					}
					dataDict = parsed;
					DataSerializer.SetData (DataKeys.Properties.ToString (), dataDict, false);
					onComplete ();
					return true;
				} catch (Exception) {
					return false;
				}
			});
		}

		/// <summary>
		/// Value at path (key by key), as T. default(T) when nothing is loaded or the path is
		/// missing. Objects and arrays come back as a shallow copy the caller may change.
		/// </summary>
		public static T GetData<T> (params string[] path)
		{
			object value = dataDict;
			foreach (var key in path) {
				var dict = value as Dictionary<string, object>;
				if (dict == null || key == null || !dict.TryGetValue (key, out value)) {
					return default(T);
				}
			}
			if (value == null) {
				return default(T);
			}

			if (value is Dictionary<string, object> && typeof(T).IsAssignableFrom (typeof(Dictionary<string, object>))) {
				return (T)(object)new Dictionary<string, object> ((Dictionary<string, object>)value);
			}
			if (value is List<object> && typeof(T).IsAssignableFrom (typeof(List<object>))) {
				return (T)(object)new List<object> ((List<object>)value);
			}
			if (value is T) {
				return (T)value;
			}
			// MiniJSON numbers are long or double; they convert to the numeric type asked for.
			if (value is IConvertible) {
				var target = Nullable.GetUnderlyingType (typeof(T)) ?? typeof(T);
				return (T)Convert.ChangeType (value, target, CultureInfo.InvariantCulture);
			}
			return default(T);
		}
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace LanveBex
{
	/// <summary>
	/// Saved data: each value is kept as JSON text in PlayerPrefs under its key, and the live
	/// objects are cached so repeated reads are cheap.
	/// </summary>
	public class DataSerializer
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		// key → the live object last read or written
		static Dictionary<string, object> cache = new Dictionary<string, object> ();

		/// <summary> データ取得（無ければ default(T)） </summary>
		public static T GetData<T> (string key)
		{
			return GetData<T> (key, default(T));
		}

		/// <summary> データ取得（無ければ defaultValue） </summary>
		public static T GetData<T> (string key, T defaultValue)
		{
			object cached;
			if (cache.TryGetValue (key, out cached) && cached is T) {
				return (T)cached;
			}
			if (!PlayerPrefs.HasKey (key)) {
				return defaultValue;
			}
			try {
				// The text is read as the type asked for, so a value saved as int reads as long too.
				T value = deserialize<T> (PlayerPrefs.GetString (key));
				cache [key] = value;
				return value;
			} catch (Exception) {
				return defaultValue;
			}
		}

		/// <summary> データ保存 </summary>
		/// <param name="save">true writes to disk at once; false leaves it to the next Apply (or quit)</param>
		public static void SetData<T> (string key, T value, bool save = true)
		{
			cache [key] = value;
			PlayerPrefs.SetString (key, JsonSerializer.Serialize (value, value == null ? typeof(object) : value.GetType (), options));
			if (save) {
				PlayerPrefs.Save ();
			}
		}

		/// <summary> 保留中のデータを書き込み、onComplete を呼ぶ（null 可） </summary>
		public static void Apply (Action onComplete)
		{
			PlayerPrefs.Save ();
			if (onComplete != null) {
				onComplete ();
			}
		}

		public static bool ExistsData (string key)
		{
			return PlayerPrefs.HasKey (key);
		}

		/// <summary> 全データ削除（ディスクからも） </summary>
		public static void ClearAllData ()
		{
			cache.Clear ();
			PlayerPrefs.DeleteAll ();
			PlayerPrefs.Save ();
		}

		static T deserialize<T> (string json)
		{
			// MiniJSON data (LocalizeText, Properties) comes back as long/double/bool/string/
			// Dictionary/List, as it was when downloaded.
			if (typeof(T) == typeof(Dictionary<string, object>)) {
				return (T)MiniJSON.Json.Deserialize (json);
			}
			return JsonSerializer.Deserialize<T> (json, options);
		}
	}
}

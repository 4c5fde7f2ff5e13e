using UnityEngine;
using System;
using System.Collections;
using System.Globalization;

namespace LanveBex
{
	/// <summary>
	/// The server's clock, taken from the Date header of the data host and carried on with the
	/// player's clock.
	/// </summary>
	public class ServerTime : MonoBehaviour
	{
		const string url = "https://downloads.example/gogocat/production/versions.dat";
		// 失敗時の再試行間隔（秒、実時間）
		const float retryInterval = 5f;

		static ServerTime _instance;

		bool known;
		DateTime serverTime;
		float fetchedAt;

		public static ServerTime Instance {
			get {
				if (_instance == null) {
					var obj = new GameObject ("~ServerTime");
					DontDestroyOnLoad (obj);
					_instance = obj.AddComponent<ServerTime> ();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Current server time (UTC); default(DateTime) (Ticks 0) until it is known.
		/// </summary>
		public DateTime Now {
			get {
				if (!known) {
					return default(DateTime);
				}
				return serverTime.AddSeconds (Time.realtimeSinceStartup - fetchedAt);
			}
		}

		void Awake ()
		{
			StartCoroutine (fetch ());
		}

		IEnumerator fetch ()
		{
			while (true) {
				var www = new WWW (url);
				yield return www;
				string date;
				DateTime parsed;
				if (www.error == null && www.responseHeaders.TryGetValue ("Date", out date)
					&& DateTime.TryParseExact (date, "r", CultureInfo.InvariantCulture,
						DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out parsed)) {
					serverTime = parsed;
					fetchedAt = Time.realtimeSinceStartup;
					known = true;
					yield break;
				}
				// Waits on the player's clock, so a paused game (timeScale 0) still retries.
				float retryAt = Time.realtimeSinceStartup + retryInterval;
				yield return new WaitWhile (() => Time.realtimeSinceStartup < retryAt);
			}
		}
	}
}

using System;

namespace LanveBex
{
	/// <summary>
	/// Data set versions as served in versions.json, plus the app version and the time
	/// (DateTime ticks, UTC) they were downloaded.
	/// </summary>
	[Serializable]
	public class Versions
	{
		public string app;
		public long save_time;
		public int properties;
		public int localize;
		public int stage_data;

		/// <summary>
		/// True when every field named by mask is equal (1 app, 2 stage_data, 4 properties,
		/// 8 localize); save_time is never compared. False when other is null.
		/// </summary>
		public bool Equals (Versions other, int mask)
		{
			if (other == null) {
				return false;
			}
			if ((mask & 1) != 0 && app != other.app) {
				return false;
			}
			if ((mask & 2) != 0 && stage_data != other.stage_data) {
				return false;
			}
			if ((mask & 4) != 0 && properties != other.properties) {
				return false;
			}
			if ((mask & 8) != 0 && localize != other.localize) {
				return false;
			}
			return true;
		}
	}
}

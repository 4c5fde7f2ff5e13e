using UnityEngine;

namespace LanveBex
{
	/// <summary>
	/// Game-wide state that outlives scene loads.
	/// </summary>
	public class ApplicationController
	{
		static ApplicationController _instance;
		bool pause;

		public static ApplicationController Instance {
			get {
				if (_instance == null) {
					_instance = new ApplicationController ();
				}
				return _instance;
			}
		}

		/// <summary>
		/// True stops game time (timeScale 0); tweens that must go on ignore time scale.
		/// False restores it (1).
		/// </summary>
		public bool Pause {
			get { return pause; }
			set {
				pause = value;
				Time.timeScale = value ? 0f : 1f;
			}
		}
	}
}

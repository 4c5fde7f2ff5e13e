/*
 * Info line that, while own_apps is enabled, appears on every interval_count-th Activate call; the
 * calls are counted in a static field shared by all instances. Its button opens
 * developer_store_url.
 */
using UnityEngine;

namespace LanveBex {
	public class InfoLineBeldavoApps : InfoLine  {

		static int count = 0;

		public override bool Activate() {
			if ( Properties.GetData<bool> ( new string[] { "line_info", "own_apps", "enable" } ) == false ) {
				return false;
			}
			int intervalCount = (int)Properties.GetData<long>( new string[] {"line_info", "own_apps", "interval_count" } );
			// With interval_count 3, calls one and two return false, and the third shows the line
			// and resets count.
			if ( (++count) < intervalCount ) {
				return false;
			}
			AnalyticsManager.ShowInfoLine ( AnalyticsManager.InfoLineTypes.OwnApps );
			count = 0;
			gameObject.SetActive (true);
			return true;
		}

		public void OnButtonClick () {
			AnalyticsManager.OwnApps( AnalyticsManager.ClickTypes.InfoLine );
			var url = Properties.GetData<string>( new  string[] {"developer_store_url"} );
			Application.OpenURL ( url );
		}
	}
}

/*
 * Info line shown only after a stage clear, while Utils reports a campaign as enabled and the
 * current stage is a campaign stage; its button posts a campaign share message through
 * TwitterPlugin.
 */
using UnityEngine;

namespace LanveBex {
	public class InfoLineCampaign : InfoLine {
		[SerializeField] private GameObject buttonGO;

		public override bool Activate() {
			if ( GameController.Instance.IsClear == false ) {
				return false;
			}
			if ( Utils.IsEnableCampaign () == false ) {
				return false;
			}
			if ( StageDataManager.Instance.IsCampaignStage ( StageController.GetStage () ) == false ) {
				return false;
			}
			AnalyticsManager.ShowInfoLine ( AnalyticsManager.InfoLineTypes.CampaignShare );
			gameObject.SetActive (true);
			return true;
		}

		public void OnButtonClick () {
            var platform = "android";
            // Builds a random tag from the first five hex digits of a new GUID plus "_android",
            // such as "3fa9c_android", to fill the message's second placeholder.
            var userId = System.Guid.NewGuid().ToString("N").Substring(0, 5) + "_" + platform;
			var stageString = string.Format( "{0:D3}", StageController.GetStage() );
			var message = string.Format ( LocalizeText.GetText( "share_message_clear_campaign" ).text, stageString, userId );
			var url = Properties.GetData<string>( new  string[] {"share_url"} );
			TwitterPlugin.Tweet ( message, url, ( result ) => {
				if ( result == true ) {
					// 分析
					AnalyticsManager.Share ( AnalyticsManager.ClickTypes.Campaign );

					// Only a successful post hides the button and plays the start sound.
					buttonGO.SetActive ( false );
					AudioManager.Instance.PlaySE ( AudioManager.SE.Start );
				}
			});
		}
	}
}

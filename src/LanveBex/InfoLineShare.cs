/*
 * Info line that, while the feature is enabled and TwitterPlugin is available, appears on every
 * interval_count-th qualifying Activate call, counted in a static field. Its button posts a clear
 * or fail message and grants the tweet coins after a successful post.
 */
using UnityEngine;
using LanveBex.Game;

namespace LanveBex {
	public class InfoLineShare : InfoLine  {

		static int count = 0;

		public override bool Activate() {
	
			if ( Properties.GetData<bool> ( new string[] { "line_info", "tweet", "enable" } ) == false ) {
				return false;
			}

			if ( TwitterPlugin.IsAvailable() == false ) {
				// ツイートできない
				return false;
			}
			int intervalCount = (int)Properties.GetData<long>( new string[] {"line_info", "tweet", "interval_count" } );
			if ( (++count) < intervalCount ) {
				return false;
			}

			AnalyticsManager.ShowInfoLine ( AnalyticsManager.InfoLineTypes.RewardShare );
			count = 0;
			gameObject.SetActive (true);
			return true;
		}

		public void OnButtonClick () {
			var messageKey = "";
			if ( GameController.Instance.IsClear == true ) {
				messageKey = "share_message_clear";
			} else {
				messageKey = "share_message_fail";
			}
			// Stage numbers are padded to three digits, so stage 7 becomes "007".
			var stageString = string.Format( "{0:D3}", StageController.GetStage() );
			var message = string.Format ( LocalizeText.GetText( messageKey ).text, stageString );
			var url = Properties.GetData<string>( new  string[] {"share_url"} );
			// The bonus is read before posting, so the amount granted is the one configured when
			// the button was pressed.
			int bonusCoin = (int)Properties.GetData<long>( new string[] {"line_info", "tweet", "coin" });
			TwitterPlugin.Tweet ( message, url, ( success ) => {
				// The success branch runs through CallbackInvoker's DelayCall rather than directly
				// inside the plugin callback.
				CallbackInvoker.RegisterInvoker().DelayCall( () => {
					if ( success == true ) {
						// 分析
						AnalyticsManager.Share ( AnalyticsManager.ClickTypes.InfoLine );

						AudioManager.Instance.PlaySE ( AudioManager.SE.GetItem );
						StageDataManager.Instance.AddCoin ( bonusCoin );
						ResultSceneController.Instance.ShowGainCoinMessage ( bonusCoin );
						GameCenter.CheckAndReportAchievement ( new [] { GameCenter.AchievementType.AcquiredCoin } );
					} 
				} );
			} );
		}
	}
}

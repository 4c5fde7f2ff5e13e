/*
 * Info line that invites a store review after a clear, at most once per app version. Once the
 * current stage reaches start_stage, it waits interval_count counted activations between showings.
 * Clicking opens app_store_url, grants the review coins when these are configured above zero, and
 * records the version so no further prompts appear for it.
 */
using UnityEngine;
using UnityEngine.UI;
using LanveBex.Game;

namespace LanveBex {
	public class InfoLineReview : InfoLine  {
		public Sprite incentiveSprite;

		/// <summary>
		/// Starts high so that the first qualifying activation is not held back by the interval.
		/// </summary>
		static int count = 10000;

		public override bool Activate() {
			if ( GameController.Instance.IsClear == false ) {
				return false;
			}

			if ( Properties.GetData<bool> ( new string[] { "line_info", "review", "enable" } ) == false ) {
				return false;
			}
			// 同じバージョンでレビュー済みの場合、誘導しない
			string reviewedVersion = DataSerializer.GetData<string>( DataKeys.ReviewVersion.ToString(), "0" );
			if ( reviewedVersion == BundleVersionPlugin.GetVersionName() ) {
				return false;
			}
			// Counted before the stage check, so activations on stages below start_stage still
			// advance the interval.
			count++;
			int startStage = (int)Properties.GetData<long>( new string[] {"line_info", "review", "start_stage" } );
			if ( StageController.GetStage() < startStage ) { 
				return false;
			}
			// ボタンが最後に表示されてから数えた回数がintervalCount以上なら表示
			int intervalCount = (int)Properties.GetData<long>( new string[] {"line_info", "review", "interval_count" } );
			if ( count < intervalCount ) {
				return false;
			}

			// インセンティブ
			int coin = (int)Properties.GetData<long>( new string[] {"line_info", "review", "coin"});
			if ( coin > 0 ) {
				// When a coin reward is configured, the button sprite is swapped for
				// incentiveSprite.
				transform.FindChild ("Button").GetComponent<Image> ().sprite = incentiveSprite;
			}

			AnalyticsManager.ShowInfoLine ( AnalyticsManager.InfoLineTypes.Review );
			count = 0;
			gameObject.SetActive (true);
			return true;
		}

		public void OnButtonClick () {
			AnalyticsManager.Review( AnalyticsManager.ClickTypes.InfoLine );
			var url = Properties.GetData<string>( new  string[] {"app_store_url"} );
			Application.OpenURL ( url );

			// インセンティブ
			int coin = (int)Properties.GetData<long>( new string[] {"line_info", "review", "coin"});
			if ( coin > 0 ) {
				AudioManager.Instance.PlaySE ( AudioManager.SE.GetItem );
				StageDataManager.Instance.AddCoin ( coin );
				ResultSceneController.Instance.ShowGainCoinMessage ( coin );
				GameCenter.CheckAndReportAchievement ( new [] { GameCenter.AchievementType.AcquiredCoin } );
			}
			DataSerializer.SetData( DataKeys.ReviewVersion.ToString(), BundleVersionPlugin.GetVersionName(), false );
		}
	}
}

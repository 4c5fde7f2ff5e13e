/*
 * Info line that offers a reward movie when the server time is known, an ad is ready, the feature
 * is enabled and interval_min minutes have passed since the line was last shown. Clicking plays
 * the movie and grants coins when the movie reports success.
 */
using UnityEngine;
using UnityEngine.UI;
using LanveBex.Game;


namespace LanveBex {
	public class InfoLineRewardVideo : InfoLine {
		[SerializeField] private GameObject buttonGO;

		public override bool Activate() {

			if ( ServerTime.Instance.Now.Ticks == 0 ) {
				// サーバー時刻未取得
				return false;
			}

            if (AdManager.IsReadyMovie() == false) {
                // 広告が読み込まれていない場合は表示しない
                return false;
            }

			if ( Properties.GetData<bool> ( new string[] { "line_info", "reward_movie", "enable" } ) == false ) {
				return false;
			}

			// 広告間隔
			long prevTicks = DataSerializer.GetData<long>( DataKeys.RewardVideoTime.ToString() );
			long intervalMin = Properties.GetData<long>( new string[] {"line_info", "reward_movie", "interval_min" } );
			// Ticks are 100 ns, so a minute is 60 × 10,000,000 ticks; an interval_min of 30 needs
			// 18,000,000,000 ticks since the stored time.
			if ( (ServerTime.Instance.Now.Ticks - prevTicks) < intervalMin * 60 * 10000000 ) {
				// 広告間隔未満
				return false;
			}

			// 時間を更新 
			prevTicks = ServerTime.Instance.Now.Ticks;

			// 分析
			AnalyticsManager.ShowInfoLine( AnalyticsManager.InfoLineTypes.RewardMovie );

			// The interval runs from when the line is shown, not from when a movie is watched.
			DataSerializer.SetData ( DataKeys.RewardVideoTime.ToString(), ServerTime.Instance.Now.Ticks, true );

			gameObject.SetActive (true);
			return true;
		}

		// リワード動画 
		public void OnButtonClick () {
			AudioManager.Instance.SetVolume ( 0 );
			// The button is disabled before the movie so it cannot start another; sound stays
			// muted until the callback restores volume 1.
			buttonGO.GetComponent<Button>().enabled = false;
			AdManager.ShowMovie ( ( result ) => {
				AudioManager.Instance.SetVolume ( 1 );
				if ( result ) {
					// 分析
					AnalyticsManager.RewardMovie( AnalyticsManager.ClickTypes.InfoLine );

					AudioManager.Instance.PlaySE ( AudioManager.SE.GetItem );
					int coin = (int)Properties.GetData<long>( new string[] {"line_info", "reward_movie", "coin"});
					StageDataManager.Instance.AddCoin ( coin );
					ResultSceneController.Instance.ShowGainCoinMessage ( coin );
					GameCenter.CheckAndReportAchievement ( new [] { GameCenter.AchievementType.AcquiredCoin } );

				} else {
					// 視聴できなかった場合はボタンを消す
					buttonGO.SetActive(false);
				}
			});
		}
	}
}

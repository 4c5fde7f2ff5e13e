/*
 * Idle animation that runs when the server time is known, an ad is ready and interval_min minutes
 * have passed since the last rewarded view. It swings the Neko and throws a reward-movie button,
 * whose callback plays the movie and grants coins on success.
 */
using UnityEngine;
using LanveBex.Game;


namespace LanveBex {
	public class RewardVideoButtonAnimation : IdleAnimation {
		public override bool StartAnimation(){
			if ( ServerTime.Instance.Now.Ticks == 0 ) {
				// サーバー時刻未取得
				return false;
			}

            if (AdManager.IsReadyMovie() == false) {
                // 広告が読み込まれていない場合はシッポフリしない
                return false;
            }

			// 直近のボタン使用から一定時間が経過しているか
			long prevTicks = DataSerializer.GetData<long>( DataKeys.ThrowRewardVideoButtonClickTime.ToString() );
			long intervalMin = Properties.GetData<long>( new string[] {"idle_animation", "reward_movie", "interval_min"} );
			// Returning false makes PresentIdleAnimation exclude this entry and try another; for
			// example, an interval_min of 10 needs 6,000,000,000 ticks since the stored time.
			if ( prevTicks + intervalMin * 60L * 10000000L > ServerTime.Instance.Now.Ticks ) {
				return false;
			} 

			// 分析
			AnalyticsManager.ShowIdleAnimation( AnalyticsManager.IdleAnimationTypes.RewardMovie );
			GameController.Instance.Neko.Swing( (stateInfo) => {
				if ( stateInfo.normalizedTime >= 0.66f ) {
					// 指定位置までボタンが到達したら止める
					TopMenuSceneController.Instance.ThrowSwingButton( TopMenuSceneController.ThrowButtons.RewardMovie, () => {

						// 実行時に消さないとバグる
						TopMenuSceneController.Instance.ClearSwingButton();

						// 音を一時的に消す
						AudioManager.Instance.SetVolume ( 0 );
						// Sound is muted and ApplicationController is paused for the movie; the
						// result callback restores both whatever the outcome.
						ApplicationController.Instance.Pause = true;
						AdManager.ShowMovie ( ( result ) => {
							AudioManager.Instance.SetVolume ( 1 );
							ApplicationController.Instance.Pause = false;
							// Coins and a new stored time apply only when the result is true;
							// otherwise the stored time is unchanged, so the interval check still
							// passes next time.
							if ( result == true ) {
								// 分析
								AnalyticsManager.RewardMovie( AnalyticsManager.ClickTypes.IdleAnimation );

								int coin = (int)Properties.GetData<long>( new string[] {"idle_animation", "reward_movie", "coin"});
								GameController.Instance.ShowCoin();
								AudioManager.Instance.PlaySE ( AudioManager.SE.GetItem );
								StageDataManager.Instance.AddCoin ( coin );
								GameCenter.CheckAndReportAchievement ( new [] { GameCenter.AchievementType.AcquiredCoin } );

								// 精算する
								DataSerializer.SetData ( DataKeys.ThrowRewardVideoButtonClickTime.ToString(), ServerTime.Instance.Now.Ticks, true );
							} 
						} );
					} );
					// おしりおしまい
					return false;
				} else {
					// 目的位置に到着していない
					return true;
				}
			} );
			return true;
		}
	}
}

/*
 * Idle animation that runs when the server time is known, interval_min minutes have passed since
 * the last attempt and TwitterPlugin is available. It swings the Neko and throws a share button,
 * whose callback posts a share message and grants the tweet coins on success.
 */
using UnityEngine;
using LanveBex.Game;


namespace LanveBex {
	public class ShareButtonAnimation : IdleAnimation {
		public override bool StartAnimation(){
			if ( ServerTime.Instance.Now.Ticks == 0 ) {
				// サーバー時刻未取得
				return false;
			}

			// 直近のボタン使用から一定時間が経過しているか
			long prevTicks = DataSerializer.GetData<long>( DataKeys.ThrowShareButtonClickTime.ToString() );
			long intervalMin = Properties.GetData<long>( new string[] {"idle_animation", "tweet", "interval_min"} );
			// The interval is checked before TwitterPlugin availability; with an interval_min of
			// 5, 3,000,000,000 ticks must have passed since the stored time.
			if ( prevTicks + intervalMin * 60L * 10000000L > ServerTime.Instance.Now.Ticks ) {
				return false;
			} 

			if ( TwitterPlugin.IsAvailable() == false ) {
				// ツイートできない
				return false;
			}

			// 分析
			AnalyticsManager.ShowIdleAnimation( AnalyticsManager.IdleAnimationTypes.RewardShare );
			GameController.Instance.Neko.Swing( (stateInfo) => {
				if ( stateInfo.normalizedTime >= 0.66f ) {
					// 指定位置までボタンが到達したら止める
					TopMenuSceneController.Instance.ThrowSwingButton( TopMenuSceneController.ThrowButtons.Share, () => {

						// 実行時に消さないとバグる
						TopMenuSceneController.Instance.ClearSwingButton();

						var message = LocalizeText.GetText( "share_message_animation" ).text;
						var url = Properties.GetData<string>( new  string[] {"share_url"} );

						// ツイートして結果に応じてコインをあげる
						ApplicationController.Instance.Pause = true;
						TwitterPlugin.Tweet ( message, url, ( success ) => {
							CallbackInvoker.RegisterInvoker().DelayCall( () => {
								ApplicationController.Instance.Pause = false;
								// Unlike the reward-movie button, the time is stored whether or
								// not the post succeeds, so a failed post also starts a new
								// interval.
								if ( success == true ) {
									// 分析
									AnalyticsManager.Share ( AnalyticsManager.ClickTypes.IdleAnimation );

									int coin = (int)Properties.GetData<long>( new string[] {"idle_animation", "tweet", "coin"});
									GameController.Instance.ShowCoin();
									AudioManager.Instance.PlaySE ( AudioManager.SE.GetItem );
									StageDataManager.Instance.AddCoin ( coin );
									GameCenter.CheckAndReportAchievement ( new [] { GameCenter.AchievementType.AcquiredCoin } );
								} 

								// 精算する
								DataSerializer.SetData ( DataKeys.ThrowShareButtonClickTime.ToString(), ServerTime.Instance.Now.Ticks, true );
							} );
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

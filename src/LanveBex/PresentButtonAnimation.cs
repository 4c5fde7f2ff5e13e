/*
 * Idle animation that runs when the server time is known and interval_min minutes have passed
 * since the last claim. It swings the Neko and throws a present button, and the button's callback
 * clears it, grants the present coins and stores the claim time.
 */
using UnityEngine;
using LanveBex.Game;


namespace LanveBex {
	public class PresentButtonAnimation : IdleAnimation {

		public override bool StartAnimation(){
            if (ServerTime.Instance.Now.Ticks == 0) {
                // サーバー時刻未取得
                return false;
            }

            // 直近のボタン使用から一定時間が経過しているか
            long prevTicks = DataSerializer.GetData<long>(DataKeys.ThrowPresentButtonClickTime.ToString());
            long intervalMin = Properties.GetData<long>(new string[] { "idle_animation", "present", "interval_min" });
            // Ticks are 100 ns, so an interval_min of 60 needs 36,000,000,000 ticks after the
            // stored claim time. Returning false makes PresentIdleAnimation exclude this entry and
            // draw again.
            if (prevTicks + intervalMin * 60L * 10000000L > ServerTime.Instance.Now.Ticks) {
                return false;
            }

            // 分析
            AnalyticsManager.ShowIdleAnimation(AnalyticsManager.IdleAnimationTypes.Present);
            GameController.Instance.Neko.Swing((stateInfo) => {
                // Checked on each Swing callback: once the animation passes 66% of its normalized
                // time, the button is thrown and the callback returns false; until then it returns
                // true.
                if (stateInfo.normalizedTime >= 0.66f) {
                    // 指定位置までボタンが到達したら止める
                    TopMenuSceneController.Instance.ThrowSwingButton(TopMenuSceneController.ThrowButtons.Present, () => {

                        // 実行時に消さないとバグる
                        TopMenuSceneController.Instance.ClearSwingButton();

                        // 分析
                        AnalyticsManager.Present(AnalyticsManager.ClickTypes.IdleAnimation);

                        int coin = (int)Properties.GetData<long>(new string[] { "idle_animation", "present", "coin" });
                        GameController.Instance.ShowCoin();
                        AudioManager.Instance.PlaySE(AudioManager.SE.GetItem);
                        StageDataManager.Instance.AddCoin(coin);
                        GameCenter.CheckAndReportAchievement(new[] { GameCenter.AchievementType.AcquiredCoin });

                        // 精算する
                        DataSerializer.SetData(DataKeys.ThrowPresentButtonClickTime.ToString(), ServerTime.Instance.Now.Ticks, true);

                    });
                    // おしりおしまい
                    return false;
                } else {
                    // 目的位置に到着していない
                    return true;
                }
            });
            return true;
		}
	}
}

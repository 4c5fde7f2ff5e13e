/*
 * Daily-bonus info line. Activate shows it when the last claim time stored under DailyBonusGetTime
 * is earlier than the most recent daily reset. The button grants the configured coins and stores
 * the current server time as the new claim time, which keeps the line hidden until the next reset.
 */
using UnityEngine;
using LanveBex.Game;

namespace LanveBex {
	public class InfoLinePresent : InfoLine  {
		public override bool Activate() {
            // Zero ticks means the server time is not available yet, so the line is not offered.
            if (ServerTime.Instance.Now.Ticks == 0) {
                return false;
            }
			if ( Properties.GetData<bool> ( new string[] { "line_info", "daily_bonus", "enable" } ) == false ) {
				return false;
			}
			// 直近のデイリーボーナスのリセット時刻を取得
			long prevTicks = DataSerializer.GetData<long>( DataKeys.DailyBonusGetTime.ToString() );
			string resetHHmm = Properties.GetData<string>( new string[] { "line_info", "daily_bonus", "reset_time_utc" } );
			System.DateTime resetTime;
			// Times compare as HHmm integers: with reset_time_utc "15:00" (1500) and a server time
			// of 09:30 (930), today's reset has not come yet, so yesterday's 15:00 is used.
			if ( int.Parse(ServerTime.Instance.Now.ToString("HHmm")) >= int.Parse(resetHHmm.Replace(":","")) ) {
				// 今日のリセット時刻が過ぎている場合は今日のリセット時刻
				resetTime = System.DateTime.Parse( ServerTime.Instance.Now.ToString("yyyy/MM/dd " + resetHHmm )) ;
			} else {
				resetTime = System.DateTime.Parse( ServerTime.Instance.Now.AddDays (-1).ToString("yyyy/MM/dd " + resetHHmm ) );
			}
			if ( prevTicks < resetTime.Ticks ) {
				AnalyticsManager.ShowInfoLine ( AnalyticsManager.InfoLineTypes.Present );
				gameObject.SetActive (true);
				return true;
			}
			return false;
		}

		public void OnButtonClick () {
			AnalyticsManager.Present ( AnalyticsManager.ClickTypes.InfoLine );

			AudioManager.Instance.PlaySE ( AudioManager.SE.GetItem );
			int coin = (int)Properties.GetData<long>( new string[] {"line_info", "daily_bonus", "coin"});
			StageDataManager.Instance.AddCoin ( coin );
			ResultSceneController.Instance.ShowGainCoinMessage ( coin );
			DataSerializer.SetData( DataKeys.DailyBonusGetTime.ToString(), ServerTime.Instance.Now.Ticks, true );
			GameCenter.CheckAndReportAchievement( new[]{ GameCenter.AchievementType.AcquiredCoin } );
		}
	}
}

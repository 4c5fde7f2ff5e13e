/*
 * Info line offering to skip a stage the player keeps failing. It appears only after a failure,
 * when a next stage exists and is unlocked and the current stage is not cleared. Its button moves
 * on to the next stage.
 */
using UnityEngine;
using LanveBex.Game;

namespace LanveBex {
	public class InfoLineSkip : InfoLine  {

		public override bool Activate() {
			if ( GameController.Instance.IsClear == true ) {
				// クリア後は演出しない
				return false;
			}
			if ( Properties.GetData<bool> ( new string[] { "line_info", "skip", "enable" } ) == false ) {
				return false;
			}
			int currentStage = StageController.GetStage ();
			int nextStage = currentStage + 1;
			// With 20 stages, stage 20 has no next stage and never shows the line.
			if ( nextStage > StageDataManager.Instance.GetStageCount () ) {
				// 次のステージがない場合は出さない
				return false;
			}
			if ( StageDataManager.Instance.GetStageStatus ( currentStage ) == StageStatus.Clear ) {
				// クリア済みの場合なにもしない
				return false;
			}
			if ( StageDataManager.Instance.GetStageStatus( nextStage ) == StageStatus.Lock ) {
				// nextステージが開放されていない場合はなにもしない
				return false;
			}
			int failedCount = StageDataManager.Instance.GetFailedCount ( currentStage );
			int failCount = (int)Properties.GetData<long>( new string[] { "line_info", "skip", "fail_count" });
			int intervalCount = (int)Properties.GetData<long>( new string[] { "line_info", "skip", "interval_count" });
			// failCount回連続で失敗か、
			// failCount回以上失敗しているかつintervalCount回ごとに表示
			if ( failedCount == failCount ||
				(failedCount > failCount && failedCount % intervalCount == 0) ) {
				AnalyticsManager.ShowInfoLine ( AnalyticsManager.InfoLineTypes.Skip );
				gameObject.SetActive (true);
				return true;
			}
			return false;
		}

		public void OnButtonClick () {
			// 分析
			AnalyticsManager.SkipStage( StageController.GetStage() );

			AudioManager.Instance.PlaySE ( AudioManager.SE.Select );
			ResultSceneController.Instance.NextStage ( (StageController.GetStage() + 1) );
		}
	}
}

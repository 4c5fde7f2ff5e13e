/*
 * Stage dialog that pauses the application while it is open, clears the top menu's new-stage
 * message flag and plays the start sound. Close lifts the pause and unloads the dialog's own
 * additive scene.
 */
using UnityEngine;

/// <summary>
/// シーンを管理するクラス
/// </summary>
namespace LanveBex.Game
{
    /// <summary>
    /// シーンを管理するクラス
    /// </summary>
    public class StageDialogController : MonoBehaviour
    {	
	
        void Start()
        {
            ApplicationController.Instance.Pause = true;

            // NEW表示削除
            TopMenuSceneController.IsShowStageAddMessage = false;
            AudioManager.Instance.PlaySE(AudioManager.SE.Start);
        }

        void Update()
        {
			
        }
		
        public void Close()
        {
            ApplicationController.Instance.Pause = false;
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            UnityEngine.SceneManagement.SceneManager.UnloadScene("Game_StageDialog");
        }
    }
}

/*
 * Pause screen that returns to the game when its button or the back key triggers Resume. Resume
 * restarts the music and recording, clears the pause flag and unloads this additive scene,
 * mirroring MenuSceneController.Pause.
 */
using UnityEngine;

namespace LanveBex.Game
{

    /// <summary>
    /// シーンを管理するクラス
    /// </summary>
    public class PauseSceneController : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {
            Utils.CheckBackKey(() =>
            {
                Resume();
            });
        }

        /// <summary>
        /// ゲームに戻る
        /// </summary>
        public void Resume()
        {
            AudioManager.Instance.ResumeBGM();
            RecManager.Instance.ResumeCapturing();
            ApplicationController.Instance.Pause = false;
            UnityEngine.SceneManagement.SceneManager.UnloadScene("Game_Pause");
        }
    }
}

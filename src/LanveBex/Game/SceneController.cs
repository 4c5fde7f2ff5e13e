/*
 * Root of the Game scene: it loads the top menu additively on start. When a stage ends, it records
 * the outcome, logs it, pauses the application and swaps the in-game menu scene for the result
 * scene. The pause is cleared later by ResultSceneController when the next game starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LanveBex.Game
{
    /// <summary>
    /// シーンを管理するスクリプトです
    /// </summary>
    public class SceneController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake so game code can reach GameOver and GameClear.
        /// </summary>
        public static SceneController Instance;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            SceneManager.LoadScene("Game_TopMenu", LoadSceneMode.Additive);
        }

        void Update()
        {

        }

        /// <summary>
        /// ゲーム結果画面に遷移する
        /// </summary>
        public void GameOver()
        {
            StageDataManager.Instance.FailStage(StageController.GetStage());
            AnalyticsManager.PlayStage(StageController.GetStage(), false, StageController.Instance.IsPlayExtraStage());
            ApplicationController.Instance.Pause = true;
            SceneManager.UnloadScene("Game_Menu");
            SceneManager.LoadScene("Game_Result", LoadSceneMode.Additive);
        }

        /// <summary>
        /// ゲーム結果画面に遷移する
        /// </summary>
        public void GameClear()
        {
            StageDataManager.Instance.ClearStage(StageController.GetStage(), true);
            AnalyticsManager.PlayStage(StageController.GetStage(), true, StageController.Instance.IsPlayExtraStage());
            ApplicationController.Instance.Pause = true;
            SceneManager.UnloadScene("Game_Menu");
            SceneManager.LoadScene("Game_Result", LoadSceneMode.Additive);
        }
	}
}

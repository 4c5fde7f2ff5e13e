/*
 * Drives the in-game HUD: it places the header, shows the coin count and draws a progress bar
 * whose indicator follows the game's progress every frame. A pin on the bar marks the progress
 * saved for the current stage from earlier play. The pin appears only for an uncleared stage that
 * was partly done. The back key and the application going to the background both open the pause
 * scene additively through Pause, which PauseSceneController.Resume later undoes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// シーンを管理するクラス
/// </summary>
namespace LanveBex.Game
{
    /// <summary>
    /// シーンを管理するクラス
    /// </summary>
    public class MenuSceneController : MonoBehaviour
    {
        [SerializeField]
        private Components components;

        private ProgressBar progressBar;

        /// <summary>
        /// Set in Awake to the latest instance so other code can reach this HUD.
        /// </summary>
        public static MenuSceneController Instance;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            AnalyticsManager.LogScreen("Game");
            if (AdManager.IsEnableBanner())
            {
                Vector2 canvasSize = components.CanvasGO.GetComponent<RectTransform>().sizeDelta;
                RectTransform headerRt = components.HeaderGO.GetComponent<RectTransform>();
                // When a banner is enabled, moves the header down by 50 display pixels converted
                // to canvas units; e.g. a 1920-pixel display and a 1136-unit canvas give about
                // -29.6.
                float dy = -50f / DisplaySizePlugin.Height * canvasSize.y;
                headerRt.anchoredPosition = new Vector2(0, dy);
            }
            components.CoinTextGO.GetComponent<Text>().text = StageDataManager.Instance.GetCoin().ToString();

            RectTransform progressBarImgRt = components.ProgressBarImageGO.GetComponent<RectTransform>();
            progressBar = components.ProgressBarImageGO.GetComponent<ProgressBar>();
            // The maximum indicator width and pin position come from the bar image's width minus
            // fixed insets, so they must be set before SetProgress or SetProgressLog runs.
            progressBar.IndicatorWidthMax = progressBarImgRt.rect.width - 11;
            progressBar.PinXMax = progressBarImgRt.rect.width - 7;

            float progress = 0;
            // セーブしている「達成状況」とステージ数の整合性を取る
            int stage = StageController.GetStage();
            // Saved progress maps a stage number to a fraction; a missing map or a missing stage
            // leaves progress at 0.
            Dictionary<int, float> pinProgress = DataSerializer.GetData<Dictionary<int, float>>(DataKeys.PinProgress.ToString());
            if (pinProgress != null && pinProgress.ContainsKey(stage))
            {
                progress = pinProgress[stage];
            }
            // The pin is shown only when the stage is not cleared and its progress is strictly
            // between 0 and 1; otherwise it is hidden.
            if (StageDataManager.Instance.GetStageStatus(stage) != StageStatus.Clear && progress != 0 && progress < 1.0f)
            {
                SetProgressLog(progress);
            }
            else
            {
                components.PinImageGO.SetActive(false);
            }
        }

        void Update()
        {
            Utils.CheckBackKey(() =>
            {
                if (!ApplicationController.Instance.Pause)
                {
                    Pause();
                }
            });

            // Skips the bar update while there is no game controller instance.
            if (GameController.Instance != null)
            {
                SetProgress(GameController.Instance.GetProgress());
            }
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // Sending the app to the background opens the pause screen, subject to the guards
            // inside Pause.
            if (pauseStatus)
            {
                Pause();
            }
        }

        /// <summary>
        /// ゲーム画面の操作ボタンの進捗を表す処理
        /// </summary>
        public void SetProgress(float progress)
        {
            // Linear interpolation between the bar's minimum and maximum width; e.g. min 10, max
            // 189 and progress 0.5 give 99.5. Only the upper end is clamped, so progress above 1
            // stops at the maximum.
            float x = progressBar.IndicatorWidthMin + (progressBar.IndicatorWidthMax - progressBar.IndicatorWidthMin) * progress;
            x = Mathf.Min(x, progressBar.IndicatorWidthMax);
            RectTransform rt = components.IndicatorImageGO.GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(x, rt.sizeDelta.y);
        }

        /// <summary>
        /// ゲーム画面の操作ボタンの進捗(ログ)を表す処理
        /// </summary>
        public void SetProgressLog(float progress)
        {
            // Same interpolation for the pin's x position, clamped at PinXMax.
            float x = progressBar.PinXMin + (progressBar.PinXMax - progressBar.PinXMin) * progress;
            x = Mathf.Min(x, progressBar.PinXMax);
            RectTransform rt = components.PinImageGO.GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y);
        }

        /// <summary>
        /// ポーズ画面を開く
        /// </summary>
        public void Pause()
        {
            // Does nothing while the game controller does not accept input or a pause is already
            // active, so repeated back presses load only one pause scene.
            if (!GameController.Instance.IsEnableController())
            {
                return;
            }
            if (ApplicationController.Instance.Pause)
            {
                return;
            }

            // Recording capture and music are paused before the flag is set and the pause scene is
            // loaded on top of the current scenes.
            RecManager.Instance.PauseCapturing();
            AudioManager.Instance.PauseBGM();
            ApplicationController.Instance.Pause = true;
            UnityEngine.SceneManagement.SceneManager.LoadScene("Game_Pause", UnityEngine.SceneManagement.LoadSceneMode.Additive);
		}

        [Serializable]
        class Components
        {
            [SerializeField]
            public GameObject CanvasGO;
            [SerializeField]
            public GameObject HeaderGO;
            [SerializeField]
            public GameObject CoinTextGO;
            [SerializeField]
            public GameObject ProgressBarImageGO;
            [SerializeField]
            public GameObject IndicatorImageGO;
            [SerializeField]
            public GameObject PinImageGO;
        }
	}
}

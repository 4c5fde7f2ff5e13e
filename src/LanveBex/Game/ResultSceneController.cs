/*
 * Runs the result screen, which is loaded on top of the game after a clear or a failure.
 * initComponents sets up the header, buttons and a character line, then plays a staged entrance:
 * the result group drops from the top, the line backing slides in and the button group rises. Only
 * after that does recording capture stop and initialized become true, which PlayNext and Replay
 * wait for. PlayNext picks the next or the same stage, and NextStage reloads the Game scene
 * through a fade, showing an interstitial ad when one is loaded. Replay posts the recording or
 * first opens the name dialog.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// シーンを管理するクラス
/// </summary>
namespace LanveBex.Game
{

    /// <summary>
    /// シーンを管理するクラス
    /// </summary>
    public class ResultSceneController : MonoBehaviour
    {
        [SerializeField]
        private Components components;

        /// <summary>
        /// Set in Awake to the latest instance so other code can call ShowGainCoinMessage.
        /// </summary>
        public static ResultSceneController Instance;

        private GameObject selectedInfoLineGO;

        /// <summary>
        /// Stays false until the entrance animation finishes, guarding PlayNext and Replay against
        /// early presses.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// Sprite resource paths indexed by StageController.GetColorIndex, which must fall within
        /// these four entries.
        /// </summary>
        public String[] ReplayButtons = { "Textures/Game/ReplayButton/Blue", "Textures/Game/ReplayButton/Orange", "Textures/Game/ReplayButton/Purple", "Textures/Game/ReplayButton/Wine" };

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            AnalyticsManager.LogScreen("Result");
            // A rectangle_show_timming of 1 shows the rectangle ad at once; 2 shows it after the
            // line backing slides in; with other values this class does not show it.
            if (Properties.GetData<long>("rectangle_show_timming") == 1)
            {
                AdManager.ShowRectangle();
            }

            initComponents();
        }

        void Update()
        {
            // The back key acts like the next button.
            Utils.CheckBackKey(() =>
            {
                PlayNext();
            });
        }

        /// <summary>
        /// ネクストボタン押下時に呼び出す
        /// </summary>
        public void PlayNext()
        {
            if (!initialized)
            {
                return;
            }

            int stage = StageController.GetStage();
            // Advances only after a clear that is not the last stage; e.g. with 10 stages,
            // clearing 4 plays 5, clearing 10 replays 10, and failing 4 retries 4.
            if (GameController.Instance.IsClear && StageController.GetStage() < StageDataManager.Instance.GetStageCount())
            {
                stage++;
            }

            NextStage(stage);
        }


        /// <summary>
        /// リプレイボタン押下時に呼び出す
        /// </summary>
        public void Replay()
        {
            if (!initialized)
            {
                return;
            }

            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            // Pads the stage to three digits, e.g. stage 7 gives "007" and the recording id
            // "STAGE007"; ShowReplay builds the same id.
            string stageText = string.Format("{0:D3}", StageController.GetStage());
            string title = string.Format(LocalizeText.GetText("lobi_title").text, stageText);
            string messageFormat;
            if (GameController.Instance.IsClear)
            {
                messageFormat = LocalizeText.GetText("share_message_clear").text;
            }
            else
            {
                messageFormat = LocalizeText.GetText("share_message_fail").text;
            }
            string message = string.Format(messageFormat, stageText);
            string recId = "STAGE" + stageText;
            // The score shown with the post is progress as a percentage, e.g. 0.42 becomes 42.
            float displayScore = GameController.Instance.GetProgress() * 100;

            RecManager.RecPostParams postParams = new RecManager.RecPostParams(title, message, recId, displayScore);
            // With a saved name the post opens straight away; otherwise the parameters go to
            // RecPostSceneController and its name dialog is loaded on top.
            if (DataSerializer.ExistsData(DataKeys.RecPostName.ToString()))
            {
                RecManager.Instance.PresentPost(postParams);
            }
            else
            {
                RecPostSceneController.PostParams = postParams;
                UnityEngine.SceneManagement.SceneManager.LoadScene("Game_RecPostDialog", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            }
        }

        /// <summary>
        /// リプレイ再生ボタン押下時に呼び出す
        /// </summary>
        public void ShowReplay()
        {
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            string stageText = string.Format("{0:D3}", StageController.GetStage());
            string recId = "STAGE" + stageText;
            // The id must match the one Replay posts under for the same stage.
            RecManager.Instance.PresentPlay(recId);
        }

        /// <summary>
        /// 獲得したコインの数を表示する
        /// </summary>
        /// <param name="coin">獲得したコインの数</param>
        public void ShowGainCoinMessage(int coin)
        {
            // Relies on initInfoLine having chosen a line; hides that line's Button child so the
            // coin message takes its place.
            selectedInfoLineGO.transform.FindChild("Button").gameObject.SetActive(false);
            components.GainCoinGO.SetActive(true);
            components.GainCoinGO.transform.FindChild("Text").GetComponent<Text>().text = coin.ToString();
            RectTransform goRt = components.GainCoinGO.GetComponent<RectTransform>();
            // Slides the coin message to x -270 over half a second on unscaled time, so it still
            // moves if Time.timeScale is zero.
            LeanTween.moveX(goRt, -270f, 0.5f).setEase(LeanTweenType.easeOutCubic).setIgnoreTimeScale(true);
        }

        /// <summary>
        /// コンポーネントを初期化する
        /// </summary>
        private void initComponents()
        {
            // The Android next button object is both activated and used as the button group that
            // animates in.
            components.AndroidNextButtonGO.SetActive(true);
            GameObject buttonGroupGO = components.AndroidNextButtonGO;
            initHeader();
            initButtonGroup(buttonGroupGO);

            RectTransform lineBackRt = components.LineBackImageGO.GetComponent<RectTransform>();
            // Parks the line backing one width to the left and the button group one height below
            // its place, keeping the original y to tween back to.
            lineBackRt.anchoredPosition = new Vector2(lineBackRt.rect.width * -1, lineBackRt.anchoredPosition.y);
            RectTransform buttonRt = buttonGroupGO.GetComponent<RectTransform>();
            float buttonGroupY = buttonRt.anchoredPosition.y;
            buttonRt.anchoredPosition = new Vector2(buttonRt.anchoredPosition.x, buttonRt.sizeDelta.y * -1);

            Vector2 canvasSize = components.CanvasGO.GetComponent<RectTransform>().sizeDelta;
            // Must run before the result group's target is computed, since initInfoLine sets the
            // info lines' position used below.
            initInfoLine(canvasSize);

            RectTransform resultRt = components.ResultGroupGO.GetComponent<RectTransform>();
            RectTransform infoLinesRt = components.InfoLinesGO.GetComponent<RectTransform>();
            resultRt.anchoredPosition = new Vector2(0, canvasSize.y);
            // The result group starts at the canvas height and bounces down to rest on top of the
            // info lines.
            float y = infoLinesRt.anchoredPosition.y + infoLinesRt.sizeDelta.y;
            LeanTween.moveY(resultRt, y, 0.6f).setEase(LeanTweenType.easeOutBounce).setIgnoreTimeScale(true);
            // The chained tweens all ignore time scale; capture stops and input unlocks only when
            // the last one completes, about 0.8 seconds in (0.3 delay, 0.3 slide, 0.2 rise).
            LeanTween.delayedCall(0.3f, () =>
            {
                LeanTween.moveX(lineBackRt, 0, 0.3f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
                {
                    if (Properties.GetData<long>("rectangle_show_timming") == 2)
                    {
                        AdManager.ShowRectangle();
                    }
                    LeanTween.moveY(buttonRt, buttonGroupY, 0.2f).setEase(LeanTweenType.easeOutCubic).setIgnoreTimeScale(true).setOnComplete(() =>
                    {
                        RecManager.Instance.StopCapturing();
                        initialized = true;
                    });
                }).setIgnoreTimeScale(true);
			}).setIgnoreTimeScale(true);
        }

        /// <summary>
        /// ヘッダーの初期化する
        /// </summary>
        private void initHeader()
        {
            if (AdManager.IsEnableBanner())
            {
                Vector2 canvasSize = components.CanvasGO.GetComponent<RectTransform>().sizeDelta;
                RectTransform headerRt = components.HeaderGO.GetComponent<RectTransform>();
                // Same banner shift as the in-game HUD: 50 display pixels converted to canvas
                // units and applied downward.
                float dy = -50f / DisplaySizePlugin.Height * canvasSize.y;
                headerRt.anchoredPosition = new Vector2(0, dy);
            }

            // E.g. stage 12 shows "STAGE 012".
            string stageName = string.Format("STAGE {0:D3}", StageController.GetStage());
            components.StageTextGO.GetComponent<Text>().text = stageName;
            components.CoinTextGO.GetComponent<Text>().text = StageDataManager.Instance.GetCoin().ToString();
        }

        /// <summary>
        /// ボタングループを初期化する
        /// </summary>
        /// <param name="buttonGroupGO">ボタングループのゲームオブジェクト</param>
        private void initButtonGroup(GameObject buttonGroupGO)
        {
            if (GameController.Instance.IsClear)
            {
                // Shows the next sprite only after a clear that is not the last stage; clearing
                // the last stage or failing shows the retry sprite, matching what PlayNext does.
                if (StageController.GetStage() < StageDataManager.Instance.GetStageCount())
                {
                    components.NextButtonGO.GetComponent<Image>().sprite = components.NextSprite;
                    components.AndroidNextButtonGO.GetComponent<Image>().sprite = components.NextSprite;
				}
				else
				{
                    components.NextButtonGO.GetComponent<Image>().sprite = components.RetrySprite;
                    components.AndroidNextButtonGO.GetComponent<Image>().sprite = components.RetrySprite;
                }
                components.ResultSuccessGO.SetActive(true);
            }
            else
            {
                components.NextButtonGO.GetComponent<Image>().sprite = components.RetrySprite;
                components.AndroidNextButtonGO.GetComponent<Image>().sprite = components.RetrySprite;
                components.ResultFailGO.SetActive(true);
            }

            components.ReplayButtonGO.GetComponent<Image>().sprite = Resources.Load<Sprite>(ReplayButtons[StageController.GetColorIndex()]);
        }

        /// <summary>
        /// ヌンポーが一言言うセリフを初期化する
        /// </summary>
        /// <param name="canvasSize">CanvasのRectTransformサイズ</param>
        private void initInfoLine(Vector2 canvasSize)
        {
            components.InfoLinesGO.SetActive(true);

            // 表示する広告の位置とサイズから画面下部の余白を算出し、常に広告の上に現れるように先回りしてセリフの位置を変更する
            float dy = (AdManager.GetRectangleSize().Height + AdManager.GetRectangleMargin().Bottom) / DisplaySizePlugin.Height * canvasSize.y + 50;
            // The line never sits lower than 100 units above mid-canvas; in the example the floor
            // of 668 wins.
            dy = Mathf.Max(dy, canvasSize.y / 2 + 100);
            RectTransform infoLinesRt = components.InfoLinesGO.GetComponent<RectTransform>();
            infoLinesRt.anchoredPosition = new Vector2(0, dy);

            Dictionary<int, List<InfoLine>> groupByPriority = groupingInfoLines();
            // Tries priorities 1, 2, 3 and so on, stopping at the first number with no group, so
            // with priorities 1, 2 and 4 only the first two are tried.
            for (int i = 1; groupByPriority.ContainsKey(i); i++)
            {
                List<InfoLine> infoLines = groupByPriority[i];
                // Lines of equal priority are tried in random order; the first whose Activate
                // returns true is kept, and if none does, selectedInfoLineGO stays unset.
                infoLines.Shuffle<InfoLine>();

                foreach (InfoLine infoLine in infoLines)
                {
                    if (infoLine.Activate())
                    {
                        selectedInfoLineGO = infoLine.gameObject;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Buckets the inspector's info lines by Priority, keeping inspector order inside each
        /// bucket until initInfoLine shuffles it.
        /// </summary>
        private Dictionary<int, List<InfoLine>> groupingInfoLines()
        {
            Dictionary<int, List<InfoLine>> groupByPriority = new Dictionary<int, List<InfoLine>>();
            foreach (GameObject go in components.InfoLineGOs)
            {
                InfoLine infoLineScript = go.GetComponent<InfoLine>();
                if (!groupByPriority.ContainsKey(infoLineScript.Priority))
                {
                    groupByPriority.Add(infoLineScript.Priority, new List<InfoLine>());
                }

                groupByPriority[infoLineScript.Priority].Add(infoLineScript);
            }

            return groupByPriority;
        }

        public void NextStage(int stage)
        {
            // Stage numbers past the last stage are ignored.
            if (stage > StageDataManager.Instance.GetStageCount())
            {
                return;
            }
            AdManager.CloseRectangle();
            // The stage is changed before the Game scene reloads.
            StageController.ChangeStage(stage);
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            if (AdManager.IsLoadedInterstitial())
            {
                AudioManager.Instance.StopBGM();
                // With an interstitial ready, music stops; after fade-out the data is saved, the
                // Game scene loads and the ad is shown. Cleanup and fade-in wait for the ad's
                // callback, fading in faster (0.1 s) after success than otherwise (0.3 s).
                Fade.Out().AddOnFadeOutComplete((Fade fade) =>
                {
                    DataSerializer.Apply(null);
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
                    AdManager.ShowInterstitial(delegate(bool success)
                    {
                        terminateProcess();
                        float fadeTime = success ? 0.1f : 0.3f;
                        fade.In().SetFadeTime(fadeTime);
                    });
                });
            }
            else
            {
                // Without an interstitial, the scene loads through a fade, and data is saved and
                // cleanup runs once the fade-out completes.
                Fade.LoadScene("Game").AddOnFadeOutComplete((Fade fade) =>
                {
                    DataSerializer.Apply(null);
                    terminateProcess();
                });
            }
        }

        /// <summary>
        /// Clears the pause set when the result was shown, resets the volume, starts menu music and
        /// frees unused assets and memory before the new game.
        /// </summary>
        private void terminateProcess()
        {
            ApplicationController.Instance.Pause = false;
            AudioManager.Instance.SetVolume(1);
            AudioManager.Instance.PlayBGM(AudioManager.BGM.Menu);
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        /// <summary>
        /// Inspector-assigned objects and sprites for the result screen.
        /// </summary>
        [Serializable]
        class Components
        {
            [SerializeField]
            public GameObject CanvasGO;
            [SerializeField]
            public GameObject HeaderGO;
            [SerializeField]
            public GameObject LineBackImageGO;
            [SerializeField]
            public GameObject ResultGroupGO;
            [SerializeField]
            public GameObject ResultSuccessGO;
            [SerializeField]
            public GameObject ResultFailGO;
            [SerializeField]
            public GameObject ButtonGroupGO;
            [SerializeField]
            public GameObject AndroidNextButtonGO;
            [SerializeField]
            public GameObject NextButtonGO;
            [SerializeField]
            public GameObject ReplayButtonGO;
            [SerializeField]
            public GameObject StageTextGO;
            [SerializeField]
            public GameObject CoinTextGO;
            [SerializeField]
            public GameObject GainCoinGO;
            [SerializeField]
            public GameObject InfoLinesGO;
            [SerializeField]
            public GameObject[] InfoLineGOs;
            [SerializeField]
            public Sprite NextSprite;
            [SerializeField]
            public Sprite RetrySprite;
        }
    }
}

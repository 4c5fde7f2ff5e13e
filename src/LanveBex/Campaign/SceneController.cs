/*
 * Shows a campaign web page in a native web view placed below the screen's header, and reacts to
 * messages the page sends back. Start builds the page address with getUrl, which passes the list
 * of playable campaign stages to the page. It then creates the web view and wires its message
 * callback. A follow message opens a follow intent, while a stage request is checked again before
 * the stage changes. Close is reached from the back key or after a stage starts; it tears down the
 * web view and fades back to the Game scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// シーンを管理するクラス
/// </summary>
namespace LanveBex.Campaign
{

    /// <summary>
    /// シーンを管理するクラス
    /// </summary>
    public class SceneController : MonoBehaviour
    {
        [SerializeField]
        private Components components;

        private WebViewObject webViewObject;

        void Start()
        {
            AnalyticsManager.LogScreen("Campaign");
            float canvasHeight = components.CanvasGO.GetComponent<RectTransform>().sizeDelta.y;
            float headerHeight = components.HeaderGO.GetComponent<RectTransform>().sizeDelta.y;

            // Converts the header height from canvas units to screen pixels for the web view's top
            // margin; e.g. a 100-unit header on a 1136-unit canvas with a 2272-pixel screen gives
            // 200 pixels.
            float marginTop = headerHeight * (Screen.height / canvasHeight);
            string url = getUrl();

            // The web view lives on its own new GameObject rather than in the scene, so Close has
            // to destroy it explicitly.
            webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
            webViewObject.Init((string message) =>
            {
                if (message.StartsWith("twitter_follow:"))
                {
                    AnalyticsManager.FollowCampaign();
                    // Replace removes every occurrence of the prefix, leaving the screen name that
                    // follows it.
                    string screenName = message.Replace("twitter_follow:", string.Empty);
                    Application.OpenURL("https://twitter.com/intent/follow?screen_name=" + screenName);
                }
                else if (message.StartsWith("play_stage:"))
                {
                    string stage = message.Replace("play_stage:", string.Empty);
                    // int.Parse throws a FormatException if the text after the prefix is not a
                    // whole number.
                    int stageNumber = int.Parse(stage);

                    // The page's request is checked again here, so only stages that exist and are
                    // not locked can be started from it.
                    if ((stageNumber >= 1 && stageNumber <= StageDataManager.Instance.GetStageCount()) &&
                        (StageDataManager.Instance.GetStageStatus(stageNumber) != StageStatus.Lock))
                    {
                        StageController.ChangeStage(stageNumber);
                        Close();
                    }
                }
            }, true);
            webViewObject.LoadURL(url);
            webViewObject.SetMargins(0, Mathf.RoundToInt(marginTop), 0, 0);
            webViewObject.SetVisibility(true);
        }

        /// <summary>
        /// Keeps the campaign stages that are within the stage count and not locked, and appends
        /// their numbers as a comma list in an s parameter.
        /// </summary>
        private string getUrl()
        {
            string url = Properties.GetData<string>("campaign_url");
            List<int> stages = StageDataManager.Instance.GetCampaignStages();
            List<string> playableStages = new List<string>();

            foreach (int stage in stages)
            {
                StageStatus status = StageDataManager.Instance.GetStageStatus(stage);
                if (stage <= StageDataManager.Instance.GetStageCount() && status != StageStatus.Lock)
                {
                    playableStages.Add(stage.ToString());
                }
            }

            // Uses "&" when the address already has a query; e.g. stages 2 and 5 give "?s=2,5" or
            // "&s=2,5", and no playable stages give an empty "s=".
            string separator = url.IndexOf("?") == -1 ? "?" : "&";

            return url + separator + "s=" + string.Join(",", playableStages.ToArray());
        }

        void Update()
        {
            Utils.CheckBackKey(() =>
            {
                Close();
            });
        }

        /// <summary>
        /// キャンペーン画面を閉じる
        /// </summary>
        public void Close()
        {
            // Plays the select sound, removes the web view and the text object, then loads the
            // Game scene with a fade and shows the banner once the fade-in completes.
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            Destroy(webViewObject.gameObject);
            Destroy(components.TextGO);
            Fade.LoadScene("Game").AddOnFadeInComplete((Fade fade) =>
            {
                AdManager.ShowBanner();
            });
        }

        /// <summary>
        /// Inspector-assigned references; the canvas and header sizes drive the web view margin in
        /// Start.
        /// </summary>
        [Serializable]
        class Components
        {
            [SerializeField]
            public GameObject CanvasGO;
            [SerializeField]
            public GameObject HeaderGO;
            [SerializeField]
            public GameObject TextGO;
        }
    }
}

/*
 * Runs the launch sequence: it restores the last played stage, fetches the data version list,
 * loads properties, localized text and stage data side by side, then fades into the Game scene.
 * loadVersions hands a Versions object to its callback, and loadData only proceeds once all three
 * loaders report back, after which the downloaded versions are saved for the next launch's
 * comparison.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LanveBex.Start {
    public class SceneController : MonoBehaviour {
        [System.Serializable]
        class Components {
            [SerializeField]
            public GameObject LoadingTextGO;
        }

        [SerializeField]
        Components components;

        void Start() {
            AnalyticsManager.LogScreen("Start");
            // Defaults to stage 1 when nothing has been saved.
            var stage = DataSerializer.GetData(DataKeys.LastPlayStage.ToString(), 1);
            StageController.ChangeStage(stage);
            RecManager.Instance.StartCapturing(30);
            // Capture is stopped after one second, and again once loading completes.
            LeanTween.delayedCall(1.0f, () => { RecManager.Instance.StopCapturing(); });

            var savedVersions = DataSerializer.GetData<Versions>(DataKeys.DataVersions.ToString());
            loadVersions(savedVersions, (Versions versions) => {
                StartCoroutine(loadData(savedVersions, versions, () => {
                    RecManager.Instance.StopCapturing();
                    components.LoadingTextGO.GetComponent<Text>().text = "Complete!";

                    // パフォーマンスとしてあらかじめ、インスタンス化しておく
                    QuitDialog.InitQuitDialog();

                    // Guards the popup so it is requested once, as the fade update callback is
                    // called repeatedly.
                    bool isShownPopup = false;
                    Fade.LoadScene("Game")
                        .AddOnFadeOutComplete((Fade fade) => {
                            AdManager.ShowBanner();
                            AudioManager.Instance.PlayBGM(AudioManager.BGM.Menu);
                        })
                        .AddOnFadeUpdate((fade, mode, time) => {
                            // Shows the popup 0.3 seconds into the 0.4-second fade out.
                            if (!isShownPopup && mode == Fade.Mode.OUT && time >= 0.3f) {
                                AdManager.ShowPopup(null);
                                isShownPopup = true;
                            }
                        }).SetFadeTime(0.4f);
                }));
            });
        }

        void loadVersions(Versions savedVersions, Action<Versions> onComplete) {
            DataDownload.Create("https://downloads.example/gogocat/production/versions.dat")
                .SetDecryption(null, null)
                .SetOnLoaded((string text) => {

                    // A null text means the download failed; saved versions are reused only if
                    // they exist, were stored by this app version and are less than a day old.
                    if (text == null) {
                        // ダウンロード失敗
                        if (savedVersions == null) {
                            return false;
                        }
                        // データバージョンをチェック
                        if (savedVersions.app != BundleVersionPlugin.GetVersionName()) {
                            return false;
                        }
                        // 有効期限をチェック
                        var currentTime = DateTime.UtcNow;
                        // 864000000000 ticks of 100 ns each is 24 hours, so a copy saved at ticks
                        // T expires after T + 864000000000.
                        if (currentTime.Ticks > savedVersions.save_time + 864000000000) {
                            return false;
                        }
                        onComplete(savedVersions);
                        return true;
                    }
                    // Returns true only after onComplete has been called; every false path skips
                    // onComplete, so loadData is not started from this call.
                    try {
                        // パースできない場合があり例外処理
                        var versions = JsonUtility.FromJson<Versions>(text);
                        // ローカルのAppバージョンに書き換える
                        versions.app = BundleVersionPlugin.GetVersionName();
                        versions.save_time = DateTime.UtcNow.Ticks;
                        if (versions == null) {
                            return false;
                        }

                        onComplete(versions);
                        return true;
                    } catch (Exception) {
                        return false;
                    }
                });
        }

        IEnumerator loadData(Versions savedVersions, Versions downloadedVersions, System.Action onComplete) {
            // Counts loaders still running: each increments before its call and decrements in its
            // callback.
            var waitCount = 0;

            waitCount++;
            Properties.LoadData(() => {
                AdManager.LoadPopup();
                AdManager.PreLoad();
                waitCount--;
            }, downloadedVersions.Equals(savedVersions, 5));

            waitCount++;
            LocalizeText.LoadData(() => {
                waitCount--;
            }, downloadedVersions.Equals(savedVersions, 9));

            waitCount++;
            StageDataManager.Instance.LoadData((bool addStage) => {
                waitCount--;
                if (addStage) {
                    Game.TopMenuSceneController.IsShowStageAddMessage = true;
                }
            }, downloadedVersions.Equals(savedVersions, 3));

            // Continues only when all three callbacks have run; a loader that never calls back
            // keeps the coroutine here.
            yield return new WaitWhile(() => {
                return waitCount > 0;
            });

            // Versions are stored only after every loader has finished, so the next launch
            // compares against data that was fully loaded.
            DataSerializer.SetData(DataKeys.DataVersions.ToString(), downloadedVersions, false);

            onComplete();
        }
    }
}

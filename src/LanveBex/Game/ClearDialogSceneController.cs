/*
 * Dialog shown when stages are cleared. On start it saves the current cleared stage count, pauses
 * the application and plays the success sound. Close undoes the pause and unloads the dialog's own
 * additive scene, and a button opens the follow page read from the properties.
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
    public class ClearDialogSceneController : MonoBehaviour
    {
        [SerializeField]
        private GameObject notificationButton;

        void Start()
        {
            int clearedStageCount = StageDataManager.Instance.GetClearedStageCount();
            // Stores the count under the complete-dialog key, so the saved value matches the
            // number of stages cleared when this dialog appeared.
            DataSerializer.SetData(DataKeys.CompleteDialogStage.ToString(), clearedStageCount, true);

            // isShowNotificationButton returns false, so the notification button keeps the state
            // the scene gives it.
            if (isShowNotificationButton())
            {
                notificationButton.SetActive(true);
            }

            ApplicationController.Instance.Pause = true;
            AudioManager.Instance.PlaySE(AudioManager.SE.Success);
        }

        void Update()
        {

        }

        /// <summary>
        /// お知らせボタンを表示してよいかを判定する
        /// </summary>
        private bool isShowNotificationButton()
        {
            return false;
        }

        /// <summary>
        /// クリア画面を閉じる
        /// </summary>
        public void Close()
        {
            ApplicationController.Instance.Pause = false;
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            // Unloads only the dialog's own scene; the scene underneath stays loaded.
            UnityEngine.SceneManagement.SceneManager.UnloadScene("Game_ClearDialog");
        }

        /// <summary>
        /// お知らせを開く
        /// </summary>
        public void OpenNotification()
        {

        }

        /// <summary>
        /// Twitterを開く
        /// </summary>
        public void OpenTwitter()
        {
            string url = Properties.GetData<string>("twitter_follow_url");
            Application.OpenURL(url);
        }
    }
}

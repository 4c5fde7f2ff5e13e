/*
 * Dialog that asks for the player name used when posting a recording. The result screen stores the
 * post parameters in PostParams before loading this scene, and OK posts them after saving the
 * name. Because the name is saved, later replays post directly without this dialog. The rectangle
 * ad is hidden while the dialog is open and shown again on either way out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LanveBex.Game
{
    /// <summary>
    /// シーンを管理するクラス
    /// </summary>
    public class RecPostSceneController : MonoBehaviour
    {
        [SerializeField]
        private GameObject inputFieldGO;

        [SerializeField]
        private GameObject okButtonGO;

        /// <summary>
        /// Static so the result screen can hand over the parameters before this scene's objects
        /// exist; OK reads it when posting.
        /// </summary>
        public static RecManager.RecPostParams PostParams;

        void Start()
        {
            AdManager.HideRectangle();

            string defaultName = LocalizeText.GetText("rec_post_default_name").text;
            // Prefills the last saved name, falling back to the localized default.
            string recName = DataSerializer.GetData<string>(DataKeys.RecPostName.ToString(), defaultName);
            inputFieldGO.GetComponent<InputField>().text = recName;
        }

        void Update()
        {

        }

        /// <summary>
        /// テキストフィールドにテキストが入力されたときに呼び出す
        /// </summary>
        public void InputTextOnChanged(string text)
        {
            string trimText = text.Trim();
            // Whitespace-only text trims to empty and disables OK.
            if (trimText.Length == 0)
            {
                okButtonGO.GetComponent<Button>().interactable = false;
            }
            else
            {
                okButtonGO.GetComponent<Button>().interactable = true;
            }
        }

        /// <summary>
        /// 決定ボタンを押した時に呼び出す
        /// </summary>
        public void OK()
        {
            string name = inputFieldGO.GetComponent<InputField>().text.Trim();
            if (name.Length == 0)
            {
                return;
            }
            RecManager.Instance.SetPlayerName(name);
            // Saving the name makes the saved-name check in ResultSceneController.Replay succeed
            // next time.
            DataSerializer.SetData(DataKeys.RecPostName.ToString(), name, false);

            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            UnityEngine.SceneManagement.SceneManager.UnloadScene("Game_RecPostDialog");
            RecManager.Instance.PresentPost(PostParams);
            AdManager.ShowRectangle();
        }

        /// <summary>
        /// 閉じるボタンを押した時に呼び出す
        /// </summary>
        public void Close()
        {
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            UnityEngine.SceneManagement.SceneManager.UnloadScene("Game_RecPostDialog");
            AdManager.ShowRectangle();
        }
    }
}

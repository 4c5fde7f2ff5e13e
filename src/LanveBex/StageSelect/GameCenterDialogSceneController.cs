using UnityEngine;
using UnityEngine.SceneManagement;
#if UNITY_IOS || UNITY_ANDROID
using GooglePlayGames;
#endif

namespace LanveBex.StageSelect {
    public class GameCenterDialogSceneController : MonoBehaviour {
        void Start() {
        }

        void Update() {
            Utils.CheckBackKey(() => { Close(); });
        }

        public void ShowRanking() {
            GameCenter.ShowRanking();
        }

        public void ShowAchievement() {
            GameCenter.ShowAchievement();
        }

        public void Close() {
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            SceneManager.UnloadScene("StageSelect_GameCenterDialog");
        }
    }
}

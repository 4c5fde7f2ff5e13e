/*
 * Controls one run of the game. Start spawns the saved cat prefab with a disabled zoom camera and
 * preloads the game BGM. Update tracks progress along z, hands the marker to StageController each
 * frame, and plays the idle tap prompt until the run starts. GameStart chains delayed calls before
 * the cat and marker move. GameOver and GameClear turn the controller off, handle the tutorial
 * scene and hand over to SceneController. WarpStage pauses everything, fades out, switches stage,
 * repositions the cat and marker, fades in and resumes. The static Instance is how
 * TopMenuSceneController starts the run.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using LanveBex.Game;

namespace LanveBex {
  /// <summary>
  /// ゲームの進行を制御する.
  /// </summary>
  public class GameController : MonoBehaviour {

    /// <summary>
    /// GameControllerのインスタンス.
    /// </summary>
    public static GameController Instance;

    /// <summary>ねこ.</summary>
    public Neko Neko;

    /// <summary>マーカー(移動床制御).</summary>
    public Marker Marker;

    /// <summary>クリアしたかどうか.</summary>
    public bool IsClear;

    /// <summary>床の落下を抑制.</summary>
    public bool IsStopFloor;

    /// <summary>進行度.</summary>
    private float progress;

    /// <summary>BGM.</summary>
    private AudioClip bgmClip;

    /// <summary>コントローラーの操作を有効にするかどうか.</summary>
    private bool enableController = true;

    /// <summary>ゲームスタートしたかのフラグ.</summary>
    private bool isStartGame;

    /// <summary>アイドル状態になった時間.</summary>
    private float idleTime;

    /// <summary>プレハブ名.</summary>
    private GameObject selectedNekoPrefab;

    /// <summary>速さ.</summary>
    private const float speed = 2f;

    private void Awake() {
      // TopMenuSceneController.GameStart reaches this object through Instance.
      Instance = this;
    }

    private void Start() {
      // ねこ初期化
      initNeko();

      // BGM読み込み
      bgmClip = AudioManager.Instance.PreloadBGM(AudioManager.BGM.Game);
    }

    private void Update() {
      // Progress is frozen on the extra stage, so it keeps the last main-stage value for
      // savePinPosition. For example, z 45 with a maximum of 90 gives 0.5.
      if (!StageController.Instance.IsExtraStage()) {
        // 進捗状況を更新
        progress = Neko.transform.position.z / StageController.Instance.GetFloorZMax();
      }

      // 一つ前の床を落とす制御・床の移動制御
      StageController.Instance.FallDownFloor(Marker.transform);

      // The idle prompt timer runs only until GameStart sets the flag.
      if (!isStartGame) {
        idleAnimation();
      }
    }

    /// <summary>
    /// ゲームスタート.
    /// </summary>
    public void GameStart() {

      isStartGame = true;

      // Stage 1 and below load the tutorial overlay; GameOver and GameClear unload it under the
      // same condition.
      if (StageController.GetStage() <= 1) {
        SceneManager.LoadScene("Game_Tutorial", LoadSceneMode.Additive);
      }

      AudioManager.Instance.StopBGM();

      // Timing: capture starts after 0.2 s and the start sound after 0.1 s more. BGM, running and
      // the marker begin only when the cat's ReadyToStart callback fires.
      LeanTween.delayedCall(0.2f,
        () => {
          // Capturing
          RecManager.Instance.StartCapturing(1);

          LeanTween.delayedCall(0.1f,
            () => {
              AudioManager.Instance.PlaySE(AudioManager.SE.Start);

              Neko.ReadyToStart(
                () => {
                  AudioManager.Instance.PlayBGM(bgmClip);

                  // ねこ移動開始
                  Neko.Run(true);
                  // マーカー実行
                  Marker.MoveStart();
                }
              );
            }
          );
        }
      );
    }

    /// <summary>
    /// ゲームオーバー.
    /// </summary>
    public void GameOver() {

      enableController = false;

      // Progress is saved before the game over is handed on, while it still holds this run's
      // value.
      savePinPosition();

      AudioManager.Instance.StopBGM();
      AudioManager.Instance.PlaySE(AudioManager.SE.Fail);

      if (StageController.GetStage() <= 1) {
        SceneManager.UnloadScene("Game_Tutorial");
      }

      SceneController.Instance.GameOver();
    }

    /// <summary>
    /// ゴール判定用.
    /// </summary>
    public void GameClear() {
      IsClear = true;

      enableController = false;

      // マーカー停止
      Marker.MoveStop();

      // ゴール時のジャンプ演出再生
      Neko.Goal();

      // ゴールアニメに時間差があるのでここで、音声を指定する
      LeanTween.delayedCall(0.88f - 0.1f, () => {
        AudioManager.Instance.StopBGM();
        AudioManager.Instance.PlaySE(AudioManager.SE.Success);
      });

      // The handover at 1.2 s comes after the success sound at 0.78 s, so the sound lines up with
      // the goal jump.
      LeanTween.delayedCall(1.2f, () => {

        if (StageController.GetStage() <= 1) {
          SceneManager.UnloadScene("Game_Tutorial");
        }

        // シーンコントローラさんへお願い
        SceneController.Instance.GameClear();
      });
    }

    /// <summary>
    /// 進捗をfloat(0.0f 〜) で返す
    /// </summary>
    public float GetProgress() {
      // Only the upper end is clamped: 1.1 becomes 1.0, while the raw value can pass 1 beyond the
      // floor maximum.
      return Mathf.Min(progress, 1.0f);
    }

    /// <summary>
    /// ワープ.
    /// </summary>
    /// <param name="rotate">回転アニメをするかどうか</param>
    public void WarpStage(bool rotate = true) {

      // 床の落下を止める
      IsStopFloor = true;

      // ねこ移動停止
      Neko.Stop();

      // マーカー停止
      Marker.MoveStop();

      float delay = 0f;
      float fadeTime = 1.0f;
      // With rotation the cat plays its warp animation, the fade-out waits 1 s and lasts 2 s.
      // Without it there is no wait and a 1 s fade.
      if (rotate) {
        Neko.WarpStart();

        delay = 1f;
        fadeTime = 2f;
      }

      LeanTween.delayedCall(delay,
        () => {
          AudioClip nextBgmClip;

          if (rotate) {
            // SE再生
            AudioManager.Instance.PlaySE(AudioManager.SE.Warp);
          }

          // BGM
          if (!StageController.Instance.IsExtraStage()) {
            // The check runs before SwitchStage, so leaving a main stage plays the bonus BGM, and
            // leaving the extra stage returns to the game BGM.
            nextBgmClip = AudioManager.Instance.PreloadBGM(AudioManager.BGM.Bonus);
          } else {
            nextBgmClip = bgmClip;
          }

          // フェードアウト開始
          Fade.Out().AddOnFadeOutComplete((Fade fade) => {
            Neko.WarpStop();

            // BGM止める
            AudioManager.Instance.StopBGM();

            // 次のステージ用の情報をセットしたものを生成する
            StageController.Instance.SwitchStage();

            // 切り替わったので戻ったす
            Neko.transform.position = StageController.Instance.GetWarpBackPosition();
            // Rotation is reset to zero after the warp animation.
            Neko.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));

            // マーカーのポジションも
            Marker.transform.position = StageController.Instance.GetWarpBackPosition();

            // 画面内にいるオブジェクトを活性
            StageController.Instance.ActivateInScreenObjects(0);

            // いらないやつを開放
            StageController.Instance.RemoveBackObjects(Neko.gameObject);

            // After a 0.3 s fade-in, floors may fall again and the BGM restarts; the cat and
            // marker resume 1 s later.
            fade.In().SetFadeTime(0.3f).AddOnFadeInComplete((Fade f) => {

              // フェードイン完了
              IsStopFloor = false;

              AudioManager.Instance.PlayBGM(nextBgmClip);

              LeanTween.delayedCall(1f, () => {

                // ねこ移動開始
                Neko.Run(true);
                // マーカー実行
                Marker.MoveStart();
              });
            });
          }).SetFadeTime(fadeTime);
        }
      );
    }

    /// <summary>
    /// コントローラーを有効にする
    /// </summary>
    public void SetEnableController(bool enable) {
      enableController = enable;
    }

    /// <summary>
    /// コントローラーが有効かどうか
    /// </summary>
    public bool IsEnableController() {
      return enableController;
    }

    public void ShowCoin() {

      // This depends on TopMenuSceneController.Instance being set, that is, on the top menu having
      // run its Awake.
      Vector3 coinWorldPoint = Game.TopMenuSceneController.Instance.GetSwingButtonPosition();
      Quaternion coinWorldRotate = Quaternion.Euler(new Vector3(95f, 0f, 0f));

      GameObject coinGO = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Game/Stage/Coin"));
      coinGO.transform.position = coinWorldPoint;
      coinGO.transform.rotation = coinWorldRotate;
      coinGO.transform.localScale *= 0.6f;
      coinGO.GetComponent<Coin>().RotateSpeed = 800f;

      GameObject coinEffectGO = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Game/Stage/CoinEffect"));
      coinEffectGO.transform.position = coinWorldPoint;
      coinEffectGO.transform.rotation = coinWorldRotate;

      // The coin rises 0.3 units over 0.6 s, then the coin and its effect are destroyed together.
      LeanTween.move(coinGO, coinGO.transform.position + (Vector3.up * 0.3f), 0.6f).setOnComplete(() => {
        GameObject.Destroy(coinGO);
        GameObject.Destroy(coinEffectGO);
      });
    }

    /// <summary>
    /// ピン状態を保存する
    /// </summary>
    private void savePinPosition() {

      int stage = StageController.GetStage();

      // すでにクリアしている場合は保存しない
      if (StageDataManager.Instance.GetStageStatus(stage) == StageStatus.Clear) {
        // Cleared stages keep no pin.
        return;
      }

      // 取得
      float beforePinProgress = 0;
      Dictionary<int, float> allPinProgress = DataSerializer.GetData<Dictionary<int, float>>(DataKeys.PinProgress.ToString());
      // A null dictionary is treated as no saved pins, giving a previous value of 0.
      if (allPinProgress != null && allPinProgress.ContainsKey(stage)) {
        beforePinProgress = allPinProgress[stage];
      }

      // Only a further point replaces the pin: saved 0.4 with 0.35 now leaves it, while 0.6
      // overwrites it.
      if (progress > beforePinProgress) {
        if (allPinProgress == null) {
          allPinProgress = new Dictionary<int, float>();
        }

        allPinProgress[stage] = progress;

        DataSerializer.SetData(DataKeys.PinProgress.ToString(), allPinProgress, false);
      }
    }

    /// <summary>
    /// ねこ初期化.
    /// </summary>
    private void initNeko() {

      // ネコを読み込む
      string nekoName = DataSerializer.GetData<string>(DataKeys.SelectedNekoName.ToString(), "Default");
      GameObject nekoPrefab = Resources.Load<GameObject>(LanveBex.Neko.NekoPrefabDict[nekoName]);

      // 出荷前はシーン上に作成しているが、出荷直前にGameControllerで生成するように変更する
      GameObject goNeko = Instantiate(nekoPrefab, new Vector3(0.5f, 0.27f, 0), Quaternion.Euler(new Vector3(0f, 135f, 0f))) as GameObject;
      // The instance is renamed so it is known as "Neko" rather than by the prefab's clone name.
      goNeko.name = "Neko";

      // ねこのスクリプト取得
      Neko = goNeko.GetComponent<Neko>();

      // ズームカメラ
      GameObject zoomCameraGO = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Neko/ZoomCamera"));
      // The camera is parented without keeping its world pose, then placed in world space 1 unit
      // above and 2 behind the cat and turned to face it.
      zoomCameraGO.transform.SetParent(goNeko.transform, false);
      zoomCameraGO.transform.position = new Vector3(goNeko.transform.position.x, goNeko.transform.position.y + 1, goNeko.transform.position.z - 2);
      zoomCameraGO.transform.LookAt(goNeko.transform);
      Neko.ZoomCamera = zoomCameraGO.GetComponent<Camera>();
      // The zoom camera starts disabled and is handed to the cat to use.
      Neko.ZoomCamera.enabled = false;
    }

    /// <summary>
    /// アイドル時のTap促進アニメーションを再生させる
    /// </summary>
    private void idleAnimation() {

      LanveBex.Neko.NekoAnimatorState state = Neko.GetAnimatorState();
      // Idle time adds up only while the cat is in IDLE. With an interval of 5 s, the prompt plays
      // after 5 idle seconds and the timer restarts from 0.
      if (state == LanveBex.Neko.NekoAnimatorState.IDLE) {
        idleTime += Time.deltaTime;

        var interval = (float)Properties.GetData<double>("idle_animation_interval");
        if (idleTime >= interval) {
          IdleAnimation.PresentIdleAnimation();
          idleTime = 0;
        }
      }
    }
  }
}

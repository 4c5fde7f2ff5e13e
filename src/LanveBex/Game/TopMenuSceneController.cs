/*
 * Runs the top menu screen. On Start it logs the screen and shows the campaign button if enabled.
 * It moves the header down when a banner is shown, fills in the stage and coin texts, and
 * additively loads the stage-add and all-clear dialogs when their conditions hold. A short tap
 * (pointer down then up) starts the game: it clears the swing button, swaps this scene for
 * "Game_Menu" and calls GameController.GameStart. ThrowSwingButton and ClearSwingButton animate an
 * extra button in and out. The static Instance lets other code reach them and
 * GetSwingButtonPosition.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LanveBex.Game {
  /// <summary>
  /// トップメニュー画面の制御スクリプト.
  /// </summary>
  public class TopMenuSceneController : MonoBehaviour {

    /// <summary>
    /// 部品リストクラス.
    /// </summary>
    [Serializable]
    private class Components {

      /// <summary>キャンバスオブジェクト.</summary>
      [SerializeField]
      public GameObject CanvasGO;

      /// <summary>ヘッダーオブジェクト.</summary>
      [SerializeField]
      public GameObject HeaderGO;

      /// <summary>キャンペーンボタンオブジェクト.</summary>
      [SerializeField]
      public GameObject CampaignButtonGO;

      /// <summary>スワップ型ボタンオブジェクト.</summary>
      [SerializeField]
      public GameObject SwingButtonGO;

      /// <summary>動画視聴型ボタンスプライト.</summary>
      [SerializeField]
      public Sprite RewardMovieSprite;

      /// <summary>共有型ボタンスプライト.</summary>
      [SerializeField]
      public Sprite ShareSprite;

      /// <summary>プレゼント型ボタンスプライト.</summary>
      [SerializeField]
      public Sprite PresentSprite;

      /// <summary>ステージテキストオブジェクト.</summary>
      [SerializeField]
      public GameObject StageTextGO;

      /// <summary>コインテキストオブジェクト.</summary>
      [SerializeField]
      public GameObject CoinTextGO;
    }

    /// <summary>
    /// スワップ型ボタンのタイプ.
    /// </summary>
    public enum ThrowButtons { RewardMovie, Share, Present }

    /// <summary>
    /// TopMenuSceneControllerのインスタンス.
    /// </summary>
    public static TopMenuSceneController Instance;

    /// <summary>
    /// ステージの枠追加メッセージを表示するかどうか.
    /// </summary>
    public static bool IsShowStageAddMessage;

    /// <summary>ダウンポイント.</summary>
    private Vector2 downPoint;

    /// <summary>コンポーネント.</summary>
    [SerializeField]
    private Components components;

    /// <summary>The swing button's resting spot, as set in the scene, taken at the first throw.</summary>
    private Vector2? swingButtonEndPos;

    private void Awake() {
      // Set in Awake so it is ready before any Start runs; GameController.ShowCoin reads it
      // through GetSwingButtonPosition.
      Instance = this;
    }

    private void Start() {

      // アナリティクスを送信
      AnalyticsManager.LogScreen("Top");

      if (Utils.IsEnableCampaign()) {
        // キャンペーン設定がONならボタン表示
        components.CampaignButtonGO.SetActive(true);
      }

      if (AdManager.IsEnableBanner()) {
        // バナー表示時はヘッダーをバナーの高さ分下げる
        Vector2 canvasSize = components.CanvasGO.GetComponent<RectTransform>().sizeDelta;
        RectTransform headerRt = components.HeaderGO.GetComponent<RectTransform>();
        // Converts a 50-unit offset in DisplaySizePlugin.Height terms into canvas units, for
        // example Height 1920 and canvas height 1280 give -50 / 1920 * 1280 = -33.3.
        float headerY = -50f / DisplaySizePlugin.Height * canvasSize.y;
        headerRt.anchoredPosition = new Vector2(0f, headerY);
      }

      // ステージテキスト
      string stageText = string.Format("STAGE {0:D3}", StageController.GetStage());
      // D3 pads to three digits, so stage 7 shows "STAGE 007"; a stage above 999 prints all its
      // digits.
      components.StageTextGO.GetComponent<Text>().text = stageText;
      // コインテキスト
      components.CoinTextGO.GetComponent<Text>().text = StageDataManager.Instance.GetCoin().ToString();

      // This method only reads the flag and never resets it, so the dialog scene is loaded on
      // every Start while it stays true.
      if (IsShowStageAddMessage) {
        SceneManager.LoadScene("Game_StageDialog", LoadSceneMode.Additive);
      }

      // 全ステージクリアしているか確認
      int clearedStageCount = StageDataManager.Instance.GetClearedStageCount();
      // The run counts as all clear once the cleared count reaches or passes the total stage
      // count.
      if (clearedStageCount >= StageDataManager.Instance.GetStageCount()) {

        // アナリティクスを送信
        AnalyticsManager.AllClear(clearedStageCount);

        // コングラッチレーションダイアログを見たことがあるかを確認
        int dialogCompleteStage = DataSerializer.GetData<int>(DataKeys.CompleteDialogStage.ToString(), 0);
        // The stored count defaults to 0, and the dialog shows only when more stages are cleared
        // than when it was last recorded. For example, stored 30 and cleared 30 shows nothing,
        // while stored 30 and cleared 31 shows it again.
        if (dialogCompleteStage < clearedStageCount) {
          // 未だ見たことがない場合はダイアログ表示
          SceneManager.LoadScene("Game_ClearDialog", LoadSceneMode.Additive);
        }
      }

    }

    private void Update() {
      // バックキーチェック
      Utils.CheckBackKey(() => {
        // 終了ポップアップ
        if (!ApplicationController.Instance.Pause) {
          // The quit dialog and its sound are skipped while the application is paused.
          AudioManager.Instance.PlaySE(AudioManager.SE.Select);
          QuitDialog.ShowQuitDialog();
        }
      });
    }

    /// <summary>
    /// ゲームスタート.
    /// </summary>
    public void GameStart() {
      // タップ促進用ボタンを非表示にする
      ClearSwingButton();

      // The top menu scene is unloaded before "Game_Menu" is loaded additively, and only then does
      // GameController start the run.
      SceneManager.UnloadScene("Game_TopMenu");
      SceneManager.LoadScene("Game_Menu", LoadSceneMode.Additive);
      GameController.Instance.GameStart();
    }

    /// <summary>
    /// Onpointerdown
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerDown(BaseEventData eventData) {

      // The cast throws if the event is not a pointer event, so this handler must be wired to
      // pointer triggers.
      PointerEventData data = (PointerEventData)eventData;

      downPoint = data.position;
    }

    /// <summary>
    /// Onpointerup
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnPointerUp(BaseEventData eventData) {

      PointerEventData data = (PointerEventData)eventData;

      // ダウン時とアップ時の差分を調べてスワイプしていたらリターン
      Vector2 swipe = new Vector2(Mathf.Abs(downPoint.x - data.position.x), Mathf.Abs(downPoint.y - data.position.y));
      // The down point is reset after each use, so an up without a prior down is measured from the
      // screen origin.
      downPoint = Vector2.zero;
      // A move of 40 pixels or more on either axis counts as a swipe. Down (100,200) and up
      // (130,250) gives dy = 50, so nothing starts; up at (130,230) gives 30 and 30, so the game
      // starts.
      if (swipe.x >= 40f || swipe.y >= 40f) {
        return;
      }

      GameStart();
    }

    /// <summary>
    /// ステージ選択画面.
    /// </summary>
    public void ShowSelectStage() {
      AudioManager.Instance.PlaySE(AudioManager.SE.Select);
      Fade.LoadScene("StageSelect");
    }

    /// <summary>
    /// ねこ選択画面.
    /// </summary>
    public void ShowSelectNeko() {
      AudioManager.Instance.PlaySE(AudioManager.SE.Select);
      Fade.LoadScene("NekoSelect");
    }

    /// <summary>
    /// キャンペーン表示.
    /// </summary>
    public void OpenCampaign() {
      AudioManager.Instance.PlaySE(AudioManager.SE.Select);

      // バナー Hide
      AdManager.HideBanner();

      // Web表示実行
      Fade.LoadScene("Campaign");
    }

    /// <summary>
    /// スワップ形ボタン送出処理.
    /// 送出されたスワップ型ボタンをタップするとエクストラステージへ遊べるようになる
    /// </summary>
    /// <param name="buttonType">ボタンのタイプ</param>
    /// <param name="onClick">クリック時のイベント</param>
    public void ThrowSwingButton(ThrowButtons buttonType, System.Action onClick) {

      // Without an assigned button the throw is skipped entirely, including the handler and the
      // timed clear.
      if (components.SwingButtonGO == null) {
        return;
      }

      RectTransform rt = components.SwingButtonGO.GetComponent<RectTransform>();
      // Only the sprite changes with the type; position, animation and timing are the same for all
      // three.
      switch (buttonType) {
      case ThrowButtons.Present:
        components.SwingButtonGO.GetComponent<Image>().sprite = components.PresentSprite;
        break;
      case ThrowButtons.RewardMovie:
        components.SwingButtonGO.GetComponent<Image>().sprite = components.RewardMovieSprite;
        break;
      case ThrowButtons.Share:
        components.SwingButtonGO.GetComponent<Image>().sprite = components.ShareSprite;
        break;
      }

      // Listeners pile up across throws and are removed only by ClearSwingButton.
      components.SwingButtonGO.GetComponent<Button>().onClick.AddListener(delegate {
        onClick();
      });

      Vector2 startPos = new Vector2(-80f, 40f);
      // The scene position is captured on the first throw only, because each throw overwrites
      // anchoredPosition with the start point and the tweens.
      if (swingButtonEndPos == null) {
        swingButtonEndPos = rt.anchoredPosition;
      }
      Vector2 endPos = swingButtonEndPos.Value;

      //
      // Start
      //

      components.SwingButtonGO.SetActive(true);
      // Each throw restarts from (-80, 40) at a tenth of full size.
      rt.anchoredPosition = startPos;
      rt.localScale = Vector3.one * 0.1f;

      // The button grows to full size in 0.4 s and reaches its rest spot in 0.6 s. It then bobs 15
      // units up and back every second until cancelled.
      LeanTween.scale(rt, Vector3.one, 0.4f);
      LeanTween.move(rt, endPos, 0.6f).setOnComplete(
        ()=>{
          Vector2 anim = endPos + new Vector2(0, 15);
          // Idle アニメーション追加
          LeanTween.move(rt, anim, 1f).setLoopPingPong();
        }
      );

      // 消える時間
      var interval = (float)Properties.GetData<double>("idle_animation_interval");
      // The delayed clear is tied to the button object, so LeanTween.cancel in ClearSwingButton
      // also drops it. The delay uses the same "idle_animation_interval" value as GameController's
      // idle prompt.
      LeanTween.delayedCall(components.SwingButtonGO, interval, () => {
        ClearSwingButton();
      });
    }

    /// <summary>
    /// スワップ形ボタンを消去する.
    /// </summary>
    public void ClearSwingButton() {

      // A hidden or missing button returns early, so calling this again, as GameStart does, has no
      // effect.
      if (components.SwingButtonGO == null || components.SwingButtonGO.activeSelf == false) {
        return;
      }

      // Cancels the idle loop, the pending moves and the delayed clear so they do not act on the
      // button the next time it is thrown.
      LeanTween.cancel(components.SwingButtonGO);
      components.SwingButtonGO.GetComponent<Button>().onClick.RemoveAllListeners();
      components.SwingButtonGO.SetActive(false);
    }

    /// <summary>
    /// スワップ形ボタンのワールド座標を返す.
    /// </summary>
    public Vector3 GetSwingButtonPosition() {

      // The button's transform position is used as a screen point, with z set to the main camera's
      // negated z as the depth. For a camera at z = -10 the point is taken 10 units in front, and
      // the result is that point in world space.
      Vector3 worldPoint = components.SwingButtonGO.transform.position;
      worldPoint.z = -Camera.main.transform.position.z;
      return Camera.main.ScreenToWorldPoint(worldPoint);
    }

    /// <summary>
    /// データクリア（デバッグ用）
    /// </summary>
    public void Debug_DataClear() {
      DataSerializer.ClearAllData();
    }

    /// <summary>
    /// デバッグメニューの制御
    /// </summary>
    public void Debug_DebugOff() {
      DebugMenu.SetDebugMenu(false);
    }
  }
}

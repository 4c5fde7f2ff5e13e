/*
 * Lays out the tutorial screen's two tap areas on Start, giving each half of the canvas width.
 */
using System;
using LitJson;
using UnityEngine;


namespace LanveBex.Game {
  /// <summary>
  /// チュートリアル画面の制御スクリプト.
  /// </summary>
  public class TutorialSceneController : MonoBehaviour {

    /// <summary>
    /// 部品リストクラス.
    /// </summary>
    [Serializable]
    private class Components {

      /// <summary>キャンバスオブジェクト.</summary>
      [SerializeField]
      public GameObject CanvasGO;

      /// <summary>左側タップ.</summary>
      [SerializeField]
      public GameObject MoveGO;

      /// <summary>右側タップ.</summary>
      [SerializeField]
      public GameObject JumpGO;
    }

    /// <summary>コンポーネント.</summary>
    [SerializeField]
    private Components components;

    private void Start() {

      // Walkthrough/MoveのサイズをHalfに
      Vector2 sizeDelta = components.CanvasGO.GetComponent<RectTransform>().sizeDelta;
      // Both areas get half the canvas width, for example 1080 gives 540 each; a y of 0 in
      // sizeDelta makes their height match the span of their vertical anchors.
      components.MoveGO.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x * 0.5f, 0);
      components.JumpGO.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeDelta.x * 0.5f, 0);
    }
  }
}

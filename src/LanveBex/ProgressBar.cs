using UnityEngine;

namespace LanveBex {
/// <summary>
/// 進捗バーの範囲: the scene sets the Min values, MenuSceneController the Max values from the
/// bar's width.
/// </summary>
public class ProgressBar : MonoBehaviour {

    public float IndicatorWidthMin;   // インジケーターの幅 (進捗0)
    public float IndicatorWidthMax;   // インジケーターの幅 (進捗1)
    public float PinXMin;             // ピンのx位置 (進捗0)
    public float PinXMax;             // ピンのx位置 (進捗1)
}
}

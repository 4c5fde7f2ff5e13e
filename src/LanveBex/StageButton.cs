using UnityEngine;
using UnityEngine.UI;

namespace LanveBex {
/// <summary>
/// ステージ選択ボタン: shows the stage number and its lock / clear state.
/// </summary>
public class StageButton : MonoBehaviour {

    public void SetStage (int stage) {
        // ステージ番号
        transform.Find("Text").GetComponent<Text>().text = stage.ToString();

        StageStatus status = StageDataManager.Instance.GetStageStatus(stage);

        // ロック中は選べない
        GetComponent<Button>().interactable = (status != StageStatus.Lock);
        transform.Find("Lock").gameObject.SetActive(status == StageStatus.Lock);
        transform.Find("Clear").gameObject.SetActive(status == StageStatus.Clear);
    }
}
}

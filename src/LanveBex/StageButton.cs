using UnityEngine;
using UnityEngine.UI;

namespace LanveBex {
/// <summary>
/// ステージ選択ボタン: shows the stage number and its lock / clear state.
/// </summary>
public class StageButton : MonoBehaviour {

    private int stage;

    public void SetStage (int stage) {
        this.stage = stage;

        // ステージ番号
        Transform textTr = transform.Find("Text");
        if (textTr != null) {
            textTr.GetComponent<Text>().text = stage.ToString();
        }

        StageStatus status = StageDataManager.Instance.GetStageStatus(stage);

        // ロック中は選べない
        GetComponent<Button>().interactable = (status != StageStatus.Lock);
        setChildActive("Lock", status == StageStatus.Lock);
        setChildActive("Clear", status == StageStatus.Clear);
    }

    public int GetStage () {
        return stage;
    }

    private void setChildActive (string childName, bool active) {
        Transform child = transform.Find(childName);
        if (child != null) {
            child.gameObject.SetActive(active);
        }
    }
}
}

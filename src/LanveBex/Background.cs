using UnityEngine;
using UnityEngine.UI;

namespace LanveBex {
/// <summary>
/// 背景: the sprite follows the stage colour, or the rainbow on the extra stage.
/// </summary>
public class Background : MonoBehaviour {

    private const string spritePathBase = "Textures/Game/Background/";
    private const string extraColorName = "Rainbow";

    public void ChangeSprite (bool extra) {
        string colorName = extra ? extraColorName : getColorName(StageController.GetColorIndex());
        GetComponent<Image>().sprite = Resources.Load<Sprite>(spritePathBase + colorName);
    }

    // 床プレハブのパス ("Prefabs/Game/Stage/<色>/Floor") から色名を取る
    private static string getColorName (int colorIndex) {
        string[] parts = StageController.FloorPrefabs[colorIndex].Split('/');
        return parts[parts.Length - 2];
    }
}
}

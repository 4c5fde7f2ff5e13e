using UnityEngine;

namespace LanveBex {
/// <summary>
/// マーカー: moves along +z at a steady pace; floors fall once they are 1.5 behind it
/// (StageController.FallDownFloor), so its pace sets the pressure on the cat.
/// </summary>
public class Marker : MonoBehaviour {

    private const float speed = 2f;   // 移動速度 (units/s, ねこと同じ)

    private bool moving;    // 移動中フラグ

    void Update () {
        if (moving == false) {
            return;
        }
        transform.position += Vector3.forward * speed * Time.deltaTime;
    }

    // 移動開始
    public void MoveStart () {
        moving = true;
    }

    // 移動停止
    public void MoveStop () {
        moving = false;
    }
}
}

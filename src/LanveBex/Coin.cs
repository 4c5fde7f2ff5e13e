using UnityEngine;

namespace LanveBex {
/// <summary>
/// コイン: spins about its own upright axis.
/// </summary>
public class Coin : MonoBehaviour {

    public float RotateSpeed = 180f;   // 回転速度 (度/s)

    void Update () {
        transform.Rotate(new Vector3(0f, RotateSpeed * Time.deltaTime, 0f), Space.Self);
    }
}
}

/*
 * Moves or sinks one floor tile each frame unless GameController.Instance.IsStopFloor is set.
 * After StartFallDown the tile sinks and is deactivated; otherwise Update dispatches on Type to a
 * movement routine, and most of these trigger on the Neko's z distance to the tile. isGroundedNeko
 * probes upward for the Neko, and isCollisionOtherFloor casts toward neighbouring floors. The
 * moving and moveStop flags latch, so a rise, sink or slide that has started keeps going, and a
 * tile that has stopped or warped stays put.
 */
using UnityEngine;

namespace LanveBex {
/// <summary>
/// 床クラス
/// </summary>
public class Floor : MonoBehaviour {
    /// <summary>
    /// 床の種類
    /// </summary>
    public enum FloorType {
        /// <summary>
        /// Normal and Goal have no case in moveFloor, so such tiles stand still unless they are
        /// falling.
        /// </summary>
        Normal = 1,  // NormalはSetFloorで指定しなければ出現しない
        Up,          // 上移動
        Down,        // 下移動
		Forward,	// 前移動
		Back,       // 後移動
        MoveV,       // 垂直移動
        MoveNeko,    // ネコに向かって移動
        Goal,        // ゴール
        Warp        // ワープ発動
    };

    public GameObject ModelGO;   // モデルデータ
    public FloorType Type;       // 床タイプ

    private const float fallDownFloorSpeed = 2.8f; // 落下速度

    private Vector3 direction = Vector3.zero;   // 方向
    /// <summary>
    /// Zero means the oscillation has not started; moveFloorVertical then records the tile's
    /// position here and swings one unit above and below it.
    /// </summary>
    private Vector3 basePosition = Vector3.zero;// 移動開始位置
    private bool moveStop;  // 停止フラグ
    private bool isFallDown;  // 落下フラグ
    /// <summary>
    /// Latched by Up, Down and Forward tiles once triggered, which keeps them moving after the Neko
    /// leaves the trigger distance.
    /// </summary>
    private bool moving;


    // Use this for initialization
    void Start () {
    }
    // 崩落開始
    public void StartFallDown() {
        if (Type == FloorType.Goal) {
            return;
        }
        isFallDown = true;
    }
    // 落下床か
    public bool IsFallDownFloor() {
        // Falling also covers a triggered Down tile and a MoveV tile on its downward leg.
        if (isFallDown == true) { return true; }
        if (Type == FloorType.Down && moving == true) { return true; }
        if (Type == FloorType.MoveV && this.direction.y < 0) { return true; }
        return false;
    }
    // Update is called once per frame
    void Update() {
        if (GameController.Instance.IsStopFloor == true) { return; }

        if (isFallDown == true) {
            // At 2.8 units per second, a tile starting at y = 0 passes y = -5 after about 1.8
            // seconds and is then deactivated.
            transform.Translate(0, -fallDownFloorSpeed * Time.deltaTime, 0);
            // 崩落後非表示
            if (transform.position.y <= -5.0f) {
                gameObject.SetActive(false);
            }
        } else {
            moveFloor();
        }
    }
    public void SetFloorType(FloorType type) {
        this.Type = type;
    }
    public static float GetFallDownFloorSpeed() {
        return fallDownFloorSpeed;
    }

    // 床移動
    private void moveFloor() {
        switch(Type) {
        case FloorType.Up:
            moveFloorUp();
            break;
        case FloorType.Down:
            moveFloorDown();
            break;
		case FloorType.Forward:
			moveFloorForward();
			break;
		case FloorType.Back:
			moveFloorBack();
			break;
		case FloorType.MoveV: 
			moveFloorVertical();
			break;
		case FloorType.MoveNeko:
			moveFloorMoveNeko();
			break;
		case FloorType.Warp:
			moveFloorWarp();
			break;
		}
    }
    // 上移動
    private void moveFloorUp() {
        // Triggering needs the Neko within one unit along z and found by the 0.3-offset probes;
        // after that, moving alone keeps the tile rising at 2 units per second.
        if (this.moving == true ||
            Mathf.Abs(GameController.Instance.Neko.gameObject.transform.position.z - transform.position.z) <= 1.0f) {
            if (this.moving == true || isGroundedNeko(0.3f) == true) {   // ネコが近づいてきたら、またはmoving状態になったら
            transform.Translate(Vector3.up * 2.0f * Time.deltaTime);
            moving = true;
                }
        }
    }
    // 下移動
    private void moveFloorDown() {
        if (this.moving == true ||
            Mathf.Abs(GameController.Instance.Neko.gameObject.transform.position.z - transform.position.z) <= 1.0f) {
            // Same trigger as the Up tile, but the probes sit only 0.08 off centre, so the Neko
            // must stand nearer the middle.
            if(this.moving == true || isGroundedNeko(0.08f) == true) {   // ネコが近づいてきたら
                transform.Translate(Vector3.down * 2.0f * Time.deltaTime);
                moving = true;
            }
        }
    }
    // 前進
    private void moveFloorForward() {
        if(moveStop == true) { return; }
        // フラグがtrueになるか、一定まで近づいたらtrue
        if(this.moving == true || Mathf.Abs(transform.position.z - GameController.Instance.Neko.gameObject.transform.position.z) <= 1.2f) {
			moving = true;
            // A floor within 0.4 units ahead ends the slide: z snaps to the nearest whole number,
            // for example 4.97 to 5, and moveStop latches.
            if (isCollisionOtherFloor(Vector3.forward) == true) {
                transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.Round(transform.position.z));
                moveStop = true;
            }else {
                float speed = 2;
                // When the tile is less than 1.18 units ahead of the Neko, or behind it, the speed
                // rises from 2 to 2.6.
                if(transform.position.z - GameController.Instance.Neko.transform.position.z < 1.18f) {
                    speed *= 1.3f;
                }
			    transform.Translate(Vector3.forward * speed * Time.deltaTime);
            }
		}
    }
	// 後進
	private void moveFloorBack() {
        if (moveStop == true) { return; }

        // No latch here: the tile slides only while the Neko is within two units along z.
        if (Mathf.Abs(transform.position.z - GameController.Instance.Neko.gameObject.transform.position.z) <= 2.0f) {
            if (isCollisionOtherFloor(Vector3.back) == false) {
                transform.Translate(Vector3.back * 2.0f * Time.deltaTime);
            } else {
                transform.position = new Vector3(transform.position.x, transform.position.y, Mathf.Round(transform.position.z));
                moveStop = true;
            }
        }
    }
    // 垂直移動
    private void moveFloorVertical() {
        if (Mathf.Abs(transform.position.z - GameController.Instance.Neko.gameObject.transform.position.z) <= 5.5f) {
            if (basePosition == Vector3.zero) {
                direction = Vector3.up;
                basePosition = transform.position;
            }
            transform.Translate(direction * 2.0f * Time.deltaTime);

            // Overshoot is clamped before the direction reverses; with basePosition.y = 3 the tile
            // travels between 2 and 4, taking one second per leg.
            if (transform.position.y <= basePosition.y - 1.0f) {
                transform.position = new Vector3(transform.position.x, basePosition.y - 1.0f, transform.position.z);
                direction = Vector3.up;
            } else if (transform.position.y >= basePosition.y + 1.0f) {
                transform.position = new Vector3(transform.position.x, basePosition.y + 1.0f, transform.position.z);
                direction = Vector3.down;
            }
        }
    }
    // ネコに向かってまっすぐ移動
    private void moveFloorMoveNeko() {
        if(Mathf.Abs(GameController.Instance.Neko.gameObject.transform.position.z - transform.position.z) <= 1.0f &&
            isGroundedNeko(0.2f) == true && GameController.Instance.Neko.CheckState(Neko.MoveState.Run) == true) {   // 走ってないと動かない
            // Neko.Move is invoked on every frame these three conditions hold.
            GameController.Instance.Neko.Move();
        }
    }
    // ワープドア
    private void moveFloorWarp() {
        // Extra stages need the Neko at or past the door's z and grounded. Other stages need it no
        // more than one unit before the door and found by the 0.35-offset probes. moveStop limits
        // WarpStage to one call per tile.
        if (StageController.Instance.IsExtraStage() == true) {
            if(moveStop == false && (GameController.Instance.Neko.CheckState (Neko.MoveState.Jump) == false)) {   // ジャンプ中は発動しない
                if(transform.position.z <= GameController.Instance.Neko.gameObject.transform.position.z &&
                    GameController.Instance.Neko.IsGrounded() == true) {
                    GameController.Instance.WarpStage(true);
                    moveStop = true;
                }
            }
        } else {
            if (moveStop == false && (GameController.Instance.Neko.CheckState(Neko.MoveState.Jump) == false)) {   // ジャンプ中は発動しない
                if (transform.position.z - GameController.Instance.Neko.gameObject.transform.position.z <= 1.0f &&
                    isGroundedNeko(0.35f) == true) {
                    GameController.Instance.WarpStage(true);
                    moveStop = true;
                }
            }
        }
    }
    // ネコが触れてるか
    bool isGroundedNeko(float range = 0.45f) {
        // Casts three 0.55-unit upward rays, from the tile centre and from range units ahead and
        // behind along z; the default 0.45 probes z - 0.45, z and z + 0.45. Only a first hit on
        // the Neko layer counts, so a nearer object blocks that ray.
        RaycastHit hit;
        float distance = 0.55f;

        if (Physics.Raycast(transform.position, Vector3.up, out hit, distance)) {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Neko")) {
                return true;
            }
        }
        Vector3 forward = new Vector3(transform.position.x, transform.position.y, transform.position.z+range);
        if (Physics.Raycast(forward, Vector3.up, out hit, distance)) {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Neko")) {
                return true;
            }
        }
        Vector3 back = new Vector3(transform.position.x, transform.position.y, transform.position.z-range);
        if (Physics.Raycast(back, Vector3.up, out hit, distance)) {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Neko")) {
                return true;
            }
        }
        return false;
    }
    // 他の床と触れているか
    bool isCollisionOtherFloor(Vector3 direction) {
        RaycastHit hit;
        // Only Floor-layer colliders stop a slide; the 0.01-radius sphere travels 0.4 units along
        // direction.
        int layerMask = (1 << LayerMask.NameToLayer("Floor") );
        //レイヤーだけ指定してレーザーを打つ
        if (Physics.SphereCast(transform.position,0.01f,direction,out hit,0.4f,layerMask)) {
            return true;
        }
        return false;
    }
}
}

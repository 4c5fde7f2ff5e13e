/*
 * The cat character, driven both by menu and cat select controllers and by the game. Every frame
 * it advances its animation timers, the ready turn, the warp spin and the in-place hop. After
 * that, only while in play and not held by a warp, it reads taps and moves itself by its own
 * gravity, raycasts and overlap spheres rather than a rigidbody. Public calls set moveState and
 * flags that Update then acts on, and moveState decides which later calls are ignored. In play it
 * reports to GameController (GameClear on a goal floor, GameOver below deadY), to StageDataManager
 * for coins and to AudioManager for sounds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace LanveBex {
/// <summary>
/// ねこ: runs along +z, changes lane, jumps, falls, and plays the menu / cat select animations.
/// Nothing moves under physics until Run(true); the cat select scene never gets there.
/// </summary>
public class Neko : MonoBehaviour {
    /// <summary>
    /// Cat name → prefab path. Cat select lists them in this order and snaps by index, so the
    /// order must not change; "Default" is the default selection.
    /// </summary>
    public static readonly Dictionary<string, string> NekoPrefabDict = new Dictionary<string, string> {
        { "Default", "Prefabs/Neko/NekoDefault" },
        { "Buta",    "Prefabs/Neko/NekoButa" },
        { "Digital", "Prefabs/Neko/NekoDigital" },
        { "Kuma",    "Prefabs/Neko/NekoKuma" },
        { "Kuro",    "Prefabs/Neko/NekoKuro" },
        { "Maneki",  "Prefabs/Neko/NekoManeki" },
        { "Mike",    "Prefabs/Neko/NekoMike" },
        { "Panda",   "Prefabs/Neko/NekoPanda" },
        { "Tora",    "Prefabs/Neko/NekoTora" },
    };

    /// <summary>移動状態</summary>
    public enum MoveState {
        Idle,       // 待機
        Ready,      // スタート準備
        Run,        // 走行
        Jump,       // ジャンプ中 (ジャンプから着地まで)
        Stop,       // 停止
        FallDown,   // 落下
        Dead,       // 死亡
        Goal,       // ゴール
        Warp        // ワープ中
    };

    /// <summary>Animator states, played by these names.</summary>
    public enum NekoAnimatorState {
        IDLE,
        RUN,
        JUMP,
        START,
        SWING,
        DANCE,
        LIE,
        GOAL,
        WARP,
        SELECT
    };

    public string NekoName;     // 名前 (NekoPrefabDictのキー)
    public int NekoCost;        // 価格
    public bool NekoEnabled;    // 選択可能か
    public Camera ZoomCamera;   // ゴール時のカメラ

    /// <summary>
    /// Same as Marker's speed, so while both move and the cat is not blocked the gap between them
    /// stays the same.
    /// </summary>
    private const float runSpeed = 2f;          // 走る速さ (units/s)
    private const float gravity = 9.8f;         // 重力
    private const float laneX = 0.5f;           // レーンのx位置 (±)
    private const float laneChangeTime = 0.15f; // レーン移動時間
    private const float standOffset = 0.02f;    // 床の上面からの足の高さ
    /// <summary>
    /// The ground ray starts this far above the feet and reaches stickDistance below them, so a
    /// floor up to 0.1 under the feet pulls the cat down onto it.
    /// </summary>
    private const float groundRayHeight = 0.5f; // 接地判定のレイの開始高さ
    private const float stickDistance = 0.1f;   // 床に吸着する距離
    private const float bodyHeight = 0.2f;      // 当たり判定の球の中心 (足元から)
    private const float bodyRadius = 0.2f;      // 当たり判定の球の半径
    private const float fallDownY = -1.5f;      // これより下に落ちたら落下 (最も低い床より下)
    private const float deadY = -3f;            // これより下に落ちたら死亡
    private const float readyTime = 0.5f;       // スタート準備の時間
    private const float warpSpinTime = 1f;      // ワープの回転時間
    private const float warpSpinSpeed = 720f;   // ワープの回転速度 (度/s)
    private const float goalHopTime = 0.88f;    // ゴールジャンプの時間 (GameControllerの効果音に合わせる)
    private const float goalHopHeight = 0.6f;   // ゴールジャンプの高さ
    private const float idleAnimationTime = 2f; // ダンス・寝そべりの時間
    private const float coinEffectTime = 1f;    // コインエフェクトの表示時間
    /// <summary>
    /// Jump divides power by 10, so a tap jumps 1.0 unit high at a launch speed of sqrt(2 × 9.8 ×
    /// 1) ≈ 4.43 units/s.
    /// </summary>
    private const int controlJumpPower = 10;    // タップでのジャンプ力

    private Animator animator;
    private NekoAnimatorState animState = NekoAnimatorState.IDLE;
    /// <summary>
    /// Counts down in scaled time; reaching zero switches back to IDLE, and playAnimation resets it
    /// to zero.
    /// </summary>
    private float animTimer;    // >0: DANCE/LIEの残り時間
    private Func<AnimatorStateInfo, bool> swingOnFrame;
    private bool swinging;

    private MoveState moveState = MoveState.Idle;
    private bool inPlay;        // Run(true)以降: 物理移動あり
    private bool running;       // 前進中
    private bool grounded;      // 接地中
    private Floor groundFloor;  // 乗っている床
    private float velocityY;    // 鉛直速度
    private bool goalReached;   // GameClear呼び出し済み
    private bool gameOverCalled;// GameOver呼び出し済み

    // レーン移動
    private bool laneChanging;
    private float laneFromX;
    private float laneToX;
    private float laneTimer;
    /// <summary>
    /// True while heading back after a blocked lane change; a second block ends the change where
    /// the cat stands.
    /// </summary>
    private bool laneReverting;

    // 当たり判定で接触中のもの (効果音は接触ごとに1回)
    private HashSet<Collider> contacts = new HashSet<Collider>();
    /// <summary>
    /// Colliders blocking in this frame; at the end of updatePhysics they replace contacts, so a
    /// collider that stops touching for one frame plays the hit sound again when touched anew.
    /// </summary>
    private HashSet<Collider> frameContacts = new HashSet<Collider>();

    // その場ジャンプ (プレイ外・ゴール)
    private bool hopping;
    private float hopTimer;
    private float hopDuration;
    private float hopHeight;
    private float hopBaseY;
    /// <summary>
    /// Restored when the hop ends, but only if moveState is still Jump at that time.
    /// </summary>
    private MoveState hopPrevState;

    // スタート準備の回転
    private bool readying;
    private float readyTimer;
    private float readyStartYaw;
    private Action onReadyCallback;

    // ワープ回転
    private bool spinning;
    private float spinTimer;

    void Awake () {
        animator = GetComponent<Animator>();
        // Keeps animState in step with the Animator from the first frame.
        playAnimation(NekoAnimatorState.IDLE);
    }

    void Update () {
        // These four run whether or not the cat is in play, so menu and cat select animations work
        // without a GameController.
        updateAnimation();
        updateReady();
        updateSpin();
        updateHop();

        if (inPlay == false || GameController.Instance == null) {
            return;
        }
        // ワープ中は止まる
        if (GameController.Instance.IsStopFloor == true) {
            return;
        }
        // Input comes before physics, so a tap's lane change or jump already acts in this frame's
        // physics step.
        handleInput();
        updatePhysics();
    }

    // ---- 状態 ----

    public bool CheckState (MoveState state) {
        return moveState == state;
    }

    public bool CheckState (MoveState[] states) {
        foreach (MoveState state in states) {
            if (moveState == state) {
                return true;
            }
        }
        return false;
    }

    public bool IsGrounded () {
        if (inPlay == false) {
            // Out of play there is no ground probe; the cat counts as grounded whenever it is not
            // hopping.
            return hopping == false;
        }
        return grounded;
    }

    /// <summary>The state the Animator was last told to play.</summary>
    public NekoAnimatorState GetAnimatorState () {
        return animState;
    }

    // ---- 動作 ----

    /// <summary>
    /// forward: start running along +z (the game). Otherwise only the run animation in place.
    /// </summary>
    public void Run (bool forward) {
        if (forward) {
            inPlay = true;
            running = true;
            readying = false;
            // Drops any hop at its base height, faces +z, keeps only downward speed and probes for
            // a floor so the first physics step starts from the right grounded state.
            endHop();
            transform.rotation = Quaternion.identity;
            velocityY = Mathf.Min(velocityY, 0f);
            grounded = probeGround();
        }
        moveState = MoveState.Run;
        playAnimation(NekoAnimatorState.RUN);
    }

    public void Stop () {
        running = false;
        readying = false;
        endHop();
        moveState = MoveState.Stop;
        playAnimation(NekoAnimatorState.IDLE);
    }

    /// <summary>
    /// Turns to face +z over readyTime, then calls onReady.
    /// </summary>
    public void ReadyToStart (Action onReady) {
        readying = true;
        readyTimer = 0f;
        // Signed so the turn goes the short way: a yaw of 270 becomes -90 and turns 90 degrees
        // back to 0, not 270.
        readyStartYaw = signedAngle(transform.eulerAngles.y);
        onReadyCallback = onReady;
        moveState = MoveState.Ready;
        playAnimation(NekoAnimatorState.START);
    }

    /// <summary>
    /// Lane change: to -0.5 from the right lane, to +0.5 from the left. Ignored while one is
    /// under way, so a pushing floor may call it every frame.
    /// </summary>
    public void Move () {
        if (laneChanging) {
            return;
        }
        if (CheckState(new MoveState[] { MoveState.FallDown, MoveState.Dead, MoveState.Goal, MoveState.Warp })) {
            return;
        }
        laneFromX = transform.position.x;
        // Negative x goes to the right lane, anything else (including exactly 0) to the left; e.g.
        // 0.5 → -0.5.
        laneToX = (laneFromX < 0f) ? laneX : -laneX;
        laneTimer = 0f;
        laneReverting = false;
        laneChanging = true;
    }

    /// <summary>
    /// Jump of height power/10. In play a real jump from the ground; otherwise a hop in place.
    /// </summary>
    public void Jump (int power) {
        float height = power / 10f;
        if (inPlay) {
            if (grounded == false || hopping) {
                return;
            }
            if (CheckState(new MoveState[] { MoveState.FallDown, MoveState.Dead, MoveState.Goal, MoveState.Warp, MoveState.Jump })) {
                return;
            }
            // v = sqrt(2gh) peaks at the asked height under this gravity; height 1.0 gives about
            // 4.43.
            velocityY = Mathf.Sqrt(2f * gravity * height);
            grounded = false;
            groundFloor = null;
            moveState = MoveState.Jump;
            playAnimation(NekoAnimatorState.JUMP);
            AudioManager.Instance.PlaySE(AudioManager.SE.Jump);
        } else {
            if (hopping) {
                return;
            }
            // 同じ高さの放物線: 滞空時間 2*sqrt(2h/g)
            startHop(height, 2f * Mathf.Sqrt(2f * height / gravity), moveState);
            // Set after startHop so the hop saved the earlier state; ending the hop restores it.
            moveState = MoveState.Jump;
        }
    }

    /// <summary>
    /// Goal: stops, hops for goalHopTime and turns the zoom camera on.
    /// </summary>
    public void Goal () {
        running = false;
        laneChanging = false;
        velocityY = 0f;
        moveState = MoveState.Goal;
        playAnimation(NekoAnimatorState.GOAL);
        // Passing Goal as the earlier state and leaving moveState at Goal means the hop's end
        // never changes the state; while hopping, updatePhysics skips updateVertical.
        startHop(goalHopHeight, goalHopTime, MoveState.Goal);
        if (ZoomCamera != null) {
            ZoomCamera.enabled = true;
        }
    }

    public void WarpStart () {
        running = false;
        laneChanging = false;
        spinning = true;
        spinTimer = 0f;
        moveState = MoveState.Warp;
        playAnimation(NekoAnimatorState.WARP);
    }

    public void WarpStop () {
        spinning = false;
        velocityY = 0f;
        // The spin itself always totals 720 degrees, and the reset makes the cat face +z no matter
        // what yaw the spin started from.
        transform.rotation = Quaternion.identity;
        moveState = MoveState.Stop;
        playAnimation(NekoAnimatorState.IDLE);
    }

    public void Dance () {
        playAnimation(NekoAnimatorState.DANCE);
        // Set after playAnimation, which clears animTimer; the other order would end the dance at
        // once.
        animTimer = idleAnimationTime;
    }

    public void Lie () {
        playAnimation(NekoAnimatorState.LIE);
        animTimer = idleAnimationTime;
    }

    public void Select () {
        playAnimation(NekoAnimatorState.SELECT);
    }

    /// <summary>
    /// Tail swing: onFrame gets the animator state every frame until it returns false; back to
    /// IDLE when the clip ends.
    /// </summary>
    public void Swing (Func<AnimatorStateInfo, bool> onFrame) {
        playAnimation(NekoAnimatorState.SWING);
        swingOnFrame = onFrame;
        swinging = true;
    }

    // ---- アニメーション ----

    private void playAnimation (NekoAnimatorState state) {
        // 別のアニメが始まったらしっぽふり・時間付きアニメは終わり
        swinging = false;
        swingOnFrame = null;
        animTimer = 0f;
        animState = state;
        animator.Play(state.ToString());
    }

    private void updateAnimation () {
        if (swinging) {
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            // A false return stops only the callbacks; the swing clip still plays to its end.
            if (swingOnFrame != null && swingOnFrame(info) == false) {
                swingOnFrame = null;
            }
            // normalizedTime reaches 1 once the clip has played through one time.
            if (info.normalizedTime >= 1f) {
                playAnimation(NekoAnimatorState.IDLE);
            }
        }
        if (animTimer > 0f) {
            animTimer -= Time.deltaTime;
            if (animTimer <= 0f) {
                playAnimation(NekoAnimatorState.IDLE);
            }
        }
    }

    private void updateReady () {
        if (readying == false) {
            return;
        }
        readyTimer += Time.deltaTime;
        float t = Mathf.Clamp01(readyTimer / readyTime);
        // Linear turn from the start yaw to 0; from -90, halfway through (t = 0.5) gives -45.
        transform.rotation = Quaternion.Euler(0f, readyStartYaw * (1f - t), 0f);
        if (t >= 1f) {
            readying = false;
            // Cleared before the call, so a callback that starts a new ReadyToStart keeps its own
            // callback.
            Action callback = onReadyCallback;
            onReadyCallback = null;
            if (callback != null) {
                callback();
            }
        }
    }

    private void updateSpin () {
        if (spinning == false || spinTimer >= warpSpinTime) {
            return;
        }
        // The last step is trimmed so the spin lasts exactly warpSpinTime, 720 degrees in all,
        // whatever the frame times.
        float dt = Mathf.Min(Time.deltaTime, warpSpinTime - spinTimer);
        spinTimer += dt;
        transform.Rotate(0f, warpSpinSpeed * dt, 0f);
    }

    private void startHop (float height, float duration, MoveState prevState) {
        endHop();
        hopping = true;
        hopTimer = 0f;
        hopHeight = height;
        // The floor of 0.01 s keeps the division in updateHop away from zero.
        hopDuration = Mathf.Max(duration, 0.01f);
        hopBaseY = transform.localPosition.y;
        hopPrevState = prevState;
    }

    private void updateHop () {
        if (hopping == false) {
            return;
        }
        hopTimer += Time.deltaTime;
        float t = Mathf.Clamp01(hopTimer / hopDuration);
        Vector3 pos = transform.localPosition;
        // Parabola with peak hopHeight at t = 0.5; for the goal hop (0.6), t = 0.25 gives 4 × 0.6
        // × 0.25 × 0.75 = 0.45 above the base.
        pos.y = hopBaseY + 4f * hopHeight * t * (1f - t);
        transform.localPosition = pos;
        if (t >= 1f) {
            hopping = false;
            if (moveState == MoveState.Jump) {
                moveState = hopPrevState;
            }
        }
    }

    // 途中のホップを元の高さで終える
    private void endHop () {
        if (hopping == false) {
            return;
        }
        hopping = false;
        Vector3 pos = transform.localPosition;
        pos.y = hopBaseY;
        transform.localPosition = pos;
        if (moveState == MoveState.Jump) {
            moveState = hopPrevState;
        }
    }

    // ---- プレイ中 ----

    private void handleInput () {
        // Taps are ignored while the controller is disabled (as it is after a fall) or the game is
        // paused.
        if (GameController.Instance.IsEnableController() == false || ApplicationController.Instance.Pause) {
            return;
        }
        if (CheckState(new MoveState[] { MoveState.Run, MoveState.Jump }) == false) {
            return;
        }
        if (Input.GetMouseButtonDown(0)) {
            // 左半分: レーン移動、右半分: ジャンプ
            if (Input.mousePosition.x < Screen.width / 2) {
                Move();
            } else {
                Jump(controlJumpPower);
            }
        }
    }

    private void updatePhysics () {
        if (CheckState(MoveState.Dead)) {
            return;
        }
        float dt = Time.deltaTime;
        // Filled by isBlocked during the moves below.
        frameContacts.Clear();

        // ゴールジャンプはupdateHopが動かす
        if (hopping == false) {
            updateVertical(dt);
        }
        // A falling cat no longer moves forward, only down.
        if (running && CheckState(MoveState.FallDown) == false) {
            moveForward(dt);
        }
        if (laneChanging) {
            moveSideways(dt);
        }

        // Colliders not touched in this frame drop out here, so touching them again counts as a
        // new contact.
        contacts.Clear();
        contacts.UnionWith(frameContacts);

        // A falling cat can neither collect coins nor reach the goal.
        if (CheckState(MoveState.FallDown) == false) {
            pickUpCoins();
            checkGoal();
        }
        checkFall();
    }

    private void updateVertical (float dt) {
        Vector3 pos = transform.position;
        velocityY -= gravity * dt;
        float newY = pos.y + velocityY * dt;

        // 落下中は床に乗らない
        if (CheckState(MoveState.FallDown) == false && velocityY <= 0f) {
            RaycastHit hit;
            // Reach grows by this frame's drop, so a fast fall cannot skip past a thin floor; at
            // -5 units/s and dt 0.02 it is 0.5 + 0.1 + 0.1 = 0.7.
            float reach = groundRayHeight + stickDistance + Mathf.Max(0f, pos.y - newY);
            if (Physics.Raycast(pos + Vector3.up * groundRayHeight, Vector3.down, out hit, reach, floorMask())) {
                float groundY = hit.point.y + standOffset;
                // The floor is taken only if it is no more than stickDistance below the new
                // height.
                if (groundY >= newY - stickDistance) {
                    pos.y = groundY;
                    transform.position = pos;
                    velocityY = 0f;
                    groundFloor = hit.collider.GetComponent<Floor>();
                    // land runs only on the frame the cat touches down, not while it keeps
                    // standing.
                    if (grounded == false) {
                        land();
                    }
                    grounded = true;
                    return;
                }
            }
        }
        pos.y = newY;
        transform.position = pos;
        grounded = false;
        groundFloor = null;
    }

    // 着地
    private void land () {
        if (CheckState(MoveState.Jump)) {
            // Only a Jump ends here; landing from any other state keeps that state.
            moveState = running ? MoveState.Run : MoveState.Stop;
            playAnimation(running ? NekoAnimatorState.RUN : NekoAnimatorState.IDLE);
        }
    }

    private void moveForward (float dt) {
        Vector3 next = transform.position + Vector3.forward * runSpeed * dt;
        // A blocked step is simply skipped, so the cat stands still against an obstacle while the
        // marker keeps moving.
        if (isBlocked(next, Vector3.forward) == false) {
            transform.position = next;
        }
    }

    private void moveSideways (float dt) {
        laneTimer += dt;
        float t = Mathf.Clamp01(laneTimer / laneChangeTime);
        Vector3 next = transform.position;
        next.x = Mathf.Lerp(laneFromX, laneToX, t);
        // The lane direction makes isBlocked ignore colliders on the side the cat is leaving.
        if (isBlocked(next, new Vector3(laneToX - laneFromX, 0f, 0f))) {
            if (laneReverting) {
                // 戻る途中でもぶつかったらその場で終える
                laneChanging = false;
                return;
            }
            // 壁があれば元のレーンへ戻る (同じ速さで続けて戻す)
            float from = laneFromX;
            laneFromX = laneToX;
            laneToX = from;
            // Mirrors the time used up to last frame, so the way back starts from the last reached
            // x; blocked at 0.10 with dt 0.02, the timer becomes 0.07 and 0.07/0.15 of the way
            // back equals 0.08/0.15 of the way out.
            laneTimer = laneChangeTime - (laneTimer - dt);
            laneReverting = true;
            return;
        }
        transform.position = next;
        if (t >= 1f) {
            laneChanging = false;
        }
    }

    /// <summary>
    /// True when the body sphere at the feet position pos touches a wall (a floor whose top is
    /// above the feet) or an obstacle such as a log, ahead in the direction of the move. Hits
    /// play the hit sound once per contact; a new contact in the air also stops the rise.
    /// </summary>
    private bool isBlocked (Vector3 pos, Vector3 direction) {
        bool blocked = false;
        foreach (Collider c in Physics.OverlapSphere(pos + Vector3.up * bodyHeight, bodyRadius)) {
            if (c.gameObject == gameObject || c.gameObject.CompareTag("Coin")
                || Vector3.Dot(c.bounds.center - transform.position, direction) <= 0f) {
                continue;
            }
            // A floor whose top is at most 0.005 above the feet is something to stand on, not a
            // wall.
            if (c.gameObject.layer == LayerMask.NameToLayer("Floor") && c.bounds.max.y <= pos.y + 0.005f) {
                // 足元より低い床は壁ではない
                continue;
            }
            blocked = true;
            frameContacts.Add(c);
            if (contacts.Contains(c) == false) {
                contacts.Add(c);
                AudioManager.Instance.PlaySE(AudioManager.SE.Hit);
                // A new contact while airborne cancels upward speed, so the cat cannot slide up
                // the face of a wall.
                if (grounded == false) {
                    velocityY = Mathf.Min(velocityY, 0f);
                }
            }
        }
        return blocked;
    }

    private void pickUpCoins () {
        foreach (Collider c in Physics.OverlapSphere(transform.position + Vector3.up * bodyHeight, bodyRadius)) {
            // Deactivated coins are skipped, so a coin counts once.
            if (c.gameObject.CompareTag("Coin") == false || c.gameObject.activeSelf == false) {
                continue;
            }
            GameObject coinGO = c.gameObject;
            StageDataManager.Instance.AddCoin(1);
            AudioManager.Instance.PlaySE(AudioManager.SE.GetItem);
            // The effect appears at the coin and is destroyed after coinEffectTime by a coroutine
            // on the cat.
            GameObject effectGO = (GameObject)Instantiate(Resources.Load<GameObject>("Prefabs/Game/Stage/CoinEffect"), coinGO.transform.position, Quaternion.identity);
            StartCoroutine(destroyLater(effectGO, coinEffectTime));
            coinGO.SetActive(false);
        }
    }

    private IEnumerator destroyLater (GameObject go, float delay) {
        yield return new WaitForSeconds(delay);
        Destroy(go);
    }

    private void checkGoal () {
        // The goal counts only while the cat stands on the goal floor, and goalReached makes
        // GameClear fire once.
        if (goalReached || grounded == false || groundFloor == null) {
            return;
        }
        if (groundFloor.Type == Floor.FloorType.Goal) {
            goalReached = true;
            GameController.Instance.GameClear();
        }
    }

    private void checkFall () {
        Vector3 pos = transform.position;
        if (CheckState(MoveState.FallDown)) {
            // Below deadY the fall ends in Dead, and gameOverCalled keeps GameOver to a single
            // call.
            if (pos.y < deadY) {
                moveState = MoveState.Dead;
                if (gameOverCalled == false) {
                    gameOverCalled = true;
                    GameController.Instance.GameOver();
                }
            }
            return;
        }
        // Above fallDownY, or after a goal or death, falling needs no handling.
        if (pos.y >= fallDownY || CheckState(new MoveState[] { MoveState.Goal, MoveState.Dead })) {
            return;
        }
        // ワープ装置の近くならワープ床へ戻す
        Vector3 safe;
        if (StageController.Instance.IsSafePosition(pos, out safe) && hasFloorAt(safe)) {
            // 0.27 is the floor top 0.25 above safe, the height hasFloorAt checks, plus
            // standOffset.
            transform.position = safe + new Vector3(0f, 0.27f, 0f);
            velocityY = 0f;
            laneChanging = false;
            grounded = probeGround();
            // land only changes a Jump state; a cat that walked off while running stays in Run.
            land();
            return;
        }

        moveState = MoveState.FallDown;
        running = false;
        laneChanging = false;
        grounded = false;
        groundFloor = null;
        // Taps stop once the fall begins; checkFall ends it at deadY.
        GameController.Instance.SetEnableController(false);
    }

    // 床がまだその位置にあるか (崩落済みのワープ床へは戻さない)
    private bool hasFloorAt (Vector3 floorPos) {
        RaycastHit hit;
        if (Physics.Raycast(floorPos + Vector3.up * 1f, Vector3.down, out hit, 1f, floorMask())) {
            // Only a floor whose top is within 0.1 of 0.25 above the given position counts, so a
            // floor at another height there does not.
            return Mathf.Abs(hit.point.y - (floorPos.y + 0.25f)) < 0.1f;
        }
        return false;
    }

    // 足元に床があるか
    private bool probeGround () {
        RaycastHit hit;
        Vector3 pos = transform.position;
        // Unlike updateVertical, this probe has a fixed reach of 0.6 below the ray start.
        if (Physics.Raycast(pos + Vector3.up * groundRayHeight, Vector3.down, out hit, groundRayHeight + stickDistance, floorMask())) {
            groundFloor = hit.collider.GetComponent<Floor>();
            return true;
        }
        groundFloor = null;
        return false;
    }

    private static int floorMask () {
        // A mask with just the Floor layer's bit set, so the raycasts see only floors.
        return 1 << LayerMask.NameToLayer("Floor");
    }

    // 0..360 → -180..180
    private static float signedAngle (float angle) {
        // Repeat maps any angle into 0..360 first, so 270 gives -90 and -30 stays -30.
        angle = Mathf.Repeat(angle, 360f);
        return (angle > 180f) ? angle - 360f : angle;
    }
}
}

/*
 * Builds and tracks a two-lane stage of floors. Start fetches the current stage's rows, a left and
 * a right list of codes indexed by z, and createStage turns each code into a floor with an
 * optional log and coin, all parented under one "Floors" object and kept hidden in hideObjectList.
 * A coroutine then shows hidden items as they come into view, up to 10 checked every 0.1 s, and
 * drops shown coins that are off screen behind the cat, until the cat falls or dies outside the
 * extra stage. The static stage number and colour index set by ChangeStage outlive this component.
 * SwitchStage swaps between the normal and extra layouts. FallDownFloor drops the front floor of
 * each lane once the marker is 1.5 units past it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

namespace LanveBex
{
    public class StageController : MonoBehaviour
    {
        // ステージ：色の異なるものを４種類から
        public static readonly string[] FloorPrefabs = new string[] {
            "Prefabs/Game/Stage/Blue/Floor",
            "Prefabs/Game/Stage/Orange/Floor",
            "Prefabs/Game/Stage/Purple/Floor",
            "Prefabs/Game/Stage/Wine/Floor",
        };
        /// <summary>
        /// Matches the number of entries in FloorPrefabs, since ChangeStage picks a random index
        /// below it.
        /// </summary>
        private const int colorSetCount = 4;

        /// <summary>
        /// Set in Awake, so it points at the most recently awakened controller.
        /// </summary>
        public static StageController Instance;
        
        /// <summary>
        /// Static, so the stage and colour choice keep their values when the scene reloads.
        /// </summary>
        static private int stage = 1;
        static private int colorIndex = 0;
        
        private bool isExtraStage = false;
        /// <summary>
        /// Set on the first switch into the extra stage and not cleared by this class, unlike
        /// isExtraStage.
        /// </summary>
        private bool playExtraStage = false;

        /// <summary>
        /// Index 0 is the left lane and index 1 the right; each inner index is the row's z
        /// position.
        /// </summary>
        private List<List<string>> stageDataList;

        [Serializable]
        private class Components
        {
            [SerializeField] public GameObject Background;
            [SerializeField] public GameObject Clouds;
        }
        [SerializeField] private Components components;

        // 開始時の床のGameObject達
        private GameObject floorsGO;

        // 左右の足場リスト
        private List<GameObject> leftFloorList = new List<GameObject>();
        private List<GameObject> rightFloorList = new List<GameObject>();

        // 一時保管：安全位置
        private List<Vector3> safePositions = new List<Vector3>();
        /// <summary>
        /// Position of the most recently built warp-return floor.
        /// </summary>
        private Vector3 warpBackPosition = Vector3.zero;

        // 一時保管：カメラ外→カメラ内へ移動予定のObjやコインのリスト
        private List<GameObject> hideObjectList = new List<GameObject>();
        /// <summary>
        /// Coins already shown, which RemoveOutScreenCoins checks for leaving the view.
        /// </summary>
        private List<GameObject> coinList = new List<GameObject>();

        /// <summary>
        /// A code is one of these letters followed by a height number, e.g. "U3"; letters outside
        /// this table are handled separately in createFloor.
        /// </summary>
        private Dictionary<char, Floor.FloorType> floorTypeDict = new Dictionary<char, Floor.FloorType>()
        {
            { 'U', Floor.FloorType.Up },
            { 'D', Floor.FloorType.Down },
            { 'F', Floor.FloorType.Forward },
            { 'B', Floor.FloorType.Back },
            { 'V', Floor.FloorType.MoveV },
            { 'M', Floor.FloorType.MoveNeko },
            { 'G', Floor.FloorType.Goal },
        };

        void Awake()
        {
            Instance = this;
        }

        private void Start ()
        {
            stageDataList = StageDataManager.Instance.GetStageFloors(stage);
            createStage(stageDataList);
            // A count of 0 checks every hidden item, so everything in view shows at once before
            // the batched updates.
            ActivateInScreenObjects(0);

            StartCoroutine(activateObjects());
        }

        IEnumerator activateObjects()
        {
            // Nekoが用意されるまで待つ
            yield return new WaitWhile(() => GameController.Instance == null || GameController.Instance.Neko == null);

            // The loop runs until the cat reaches FallDown or Dead, but never stops while the
            // extra stage is active.
            while (!GameController.Instance.Neko.CheckState(new Neko.MoveState[] {
                    Neko.MoveState.FallDown,
                    Neko.MoveState.Dead
                }) || isExtraStage) {

                // Items are added in row order, so each pass checks the 10 earliest, nearest rows
                // that are still hidden.
                ActivateInScreenObjects(10);

                // coin(カメラ内に移動済みのもの)が画面外に行ったら削除
                RemoveOutScreenCoins(10);

                yield return new WaitForSeconds(0.1f);
            }
        }

        void Update()
        {
        }

        /// <summary>
        /// Destroys the current layout and builds the other one, normal or extra, for the same
        /// stage number. New items start hidden and appear through the coroutine's batched checks.
        /// </summary>
        public void SwitchStage() {
            clearStage();

            if (isExtraStage) {
                isExtraStage = false;
                
                stageDataList = StageDataManager.Instance.GetStageFloors(stage);
                createStage(stageDataList);

            } else {
                isExtraStage = true;
                playExtraStage = true;

                stageDataList = StageDataManager.Instance.GetExtraStageFloors(stage);
                createStage(stageDataList);

            }
        }

        public float GetFloorZMax() {
            // Rows sit at z = index, so 50 rows give a last z of 49.
            return stageDataList[0].Count - 1;
        }

        public Vector3 GetWarpBackPosition() {
            return warpBackPosition;
        }
        
        public bool IsExtraStage() {
            return isExtraStage;
        }
        
        public bool IsPlayExtraStage() {
            return playExtraStage;
        }

        public static void ChangeStage(int newStage) {
            stage = newStage;

            // colorIndex変更
            colorIndex = UnityEngine.Random.Range(0, colorSetCount);
            DataSerializer.SetData(DataKeys.LastPlayStage.ToString(), newStage, false);
        }
        
        public static int GetStage() {
            return stage;
        }
        
        public static int GetColorIndex() {
            return colorIndex;
        }

        /// <summary>
        /// Destroying the root removes every floor, log and coin parented under it;
        /// warpBackPosition keeps its old value.
        /// </summary>
        private void clearStage() {
            // リスト削除
            leftFloorList.Clear();
            rightFloorList.Clear();
            safePositions.Clear();
            hideObjectList.Clear();
            coinList.Clear();
            
            // すでにfloorsがあれば削除
            Destroy(floorsGO);
            floorsGO = null;
        }
        /// <summary>
        /// Picks the rainbow prefab with the alternate background and no clouds for the extra
        /// stage, or the colour prefab for colorIndex otherwise. It then builds each row i with the
        /// left floor at x -0.5 and the right floor at x 0.5, both at z = i. The right lane must
        /// have at least as many rows as the left.
        /// </summary>
        private void createStage(List<List<string>> stageList) {
            floorsGO = new GameObject("Floors");

            GameObject useFloorPrefab = null;
            if (isExtraStage) {
                useFloorPrefab = Resources.Load<GameObject>("Prefabs/Game/Stage/Rainbow/Floor");
                components.Background.GetComponent<Background>().ChangeSprite(true);
                components.Clouds.SetActive(false);
            } else {
                string useFloorPrefabPath = FloorPrefabs[GetColorIndex()];
                useFloorPrefab = Resources.Load<GameObject>(useFloorPrefabPath);
                components.Background.GetComponent<Background>().ChangeSprite(false);
                components.Clouds.SetActive(true);
            }

            for (int i = 0; i < stageList[0].Count; i++)
            {
                GameObject leftFloorGO = createFloor(useFloorPrefab, floorsGO, stageList[0][i], -0.5f,  1f * i);
                if (leftFloorGO != null) {
                    leftFloorGO.transform.SetParent(floorsGO.transform);
                    leftFloorList.Add(leftFloorGO);

                    // 裏表反対にする
                    leftFloorGO.GetComponent<Floor>().ModelGO.transform.Rotate( new Vector3( 0, 180, 0 ) );
                }

                GameObject rightFloorGO = createFloor(useFloorPrefab, floorsGO, stageList[1][i], 0.5f,  1f * i);
                if (rightFloorGO != null) {
                    rightFloorGO.transform.SetParent(floorsGO.transform);
                    rightFloorList.Add(rightFloorGO);
                }
            }
        }
        /// <summary>
        /// Returns the first stored warp-device position whose window contains the point, ignoring
        /// y: x within ±1 and z from 1 below to 1.5 beyond, all exclusive. Safe (-0.5, 0, 10)
        /// matches (0.3, 0, 11).
        /// </summary>
        public bool IsSafePosition(Vector3 checkPosition, out Vector3 findPosition) {

            foreach (Vector3 safePosition in safePositions)
            {
                if (checkPosition.x > safePosition.x - 1f && checkPosition.x < safePosition.x + 1f && checkPosition.z > safePosition.z - 1f && checkPosition.z < safePosition.z + 1.5f) {
                    findPosition = safePosition;
                    return true;
                }
            }

            findPosition = Vector3.zero;
            return false;
        }

        /// <summary>
        /// Parses a cell code. A trailing "!" adds a coin, and "#n" after the floor part adds a log
        /// at height n. "U3#2!" gives an Up floor at y (3 - 1) × 0.5 = 1.0, a log at y 1.2 and a
        /// coin at y 1.55. "0" builds no floor, but a log or coin is still made, with baseY 0.
        /// </summary>
        private GameObject createFloor(GameObject prefab, GameObject parent, string floorType, float x, float z)
        {
            // 末尾が"!"の場合、コインを追加
            bool hasCoin = false;
            if(floorType.EndsWith("!")) {
                hasCoin = true;
                floorType = floorType.Substring(0, floorType.Length-1);
            }
            // "#"指定があれば、ここで判定しておく
            string logOption = null;
            if(floorType.IndexOf('#') > -1) {
                string[] typeArray = floorType.Split('#');
                floorType = typeArray[0];
                logOption = typeArray[1];
            }
            char type = floorType[0];

            GameObject floorGO = null;
            float baseY = 0;
            if (floorTypeDict.ContainsKey(type))
            {
                // ギミックあり
                baseY = (int.Parse(floorType.Substring(1)) - 1) * 0.5f;
                floorGO = createFloorByType(x, baseY, z, prefab, floorTypeDict[type]);
            }
            else if (type == 'X' && !isExtraStage || type == 'Y' && isExtraStage)
            {
                // ワープ装置
                baseY = (int.Parse(floorType.Substring(1)) - 1) * 0.5f;
                floorGO = createFloorByType(x, baseY, z, prefab, Floor.FloorType.Warp);
            }
            else if (type == 'X' || type == 'Y')
            {
                // ワープ帰り先の床
                baseY = (int.Parse(floorType.Substring(1)) - 1) * 0.5f;
                floorGO = createFloorByType(x, baseY, z, prefab, Floor.FloorType.Normal);

                // ワープ帰り先を保持
                warpBackPosition = floorGO.transform.position;
            }
            else if(floorType != "0")
            {
                // 通常床
                baseY = (int.Parse(floorType) - 1) * 0.5f;
                floorGO = createFloorByType(x, baseY, z, prefab, Floor.FloorType.Normal);
            }
            if ( floorGO != null ) {
                // Floors is created at the origin, so with worldPositionStays false the local
                // position equals the position set earlier.
                floorGO.transform.SetParent(parent.transform, false);

                // ワープ装置なら安全位置として保存
                if (type == 'X' && !isExtraStage) {
                    // Only normal-stage warp devices become safe positions.
                    safePositions.Add(floorGO.transform.position);
                }

                hideObjectList.Add(floorGO);
                // Every item starts inactive and is shown only by ActivateInScreenObjects.
                floorGO.SetActive(false);
            }

            // 枝の生成
            if (logOption != null) {
                float y = (int.Parse(logOption) - 1) * 0.5f + 0.7f;
                GameObject logPrefab = Resources.Load<GameObject>( "Prefabs/Game/Stage/Log" );
                // Logs sit at x -3, outside both lanes, turned 90 degrees about z.
                GameObject logGO = (GameObject)Instantiate(logPrefab, new Vector3( -3f, y, z ), Quaternion.Euler( new Vector3( 0, 0, 90 ) ));
                logGO.transform.SetParent(parent.transform);
                hideObjectList.Add(logGO);
                logGO.SetActive( false );
            }

            // コインの生成
            if (hasCoin)
            {
                GameObject coinPrefab = Resources.Load<GameObject>("Prefabs/Game/Stage/Coin");
                GameObject coinGO = Instantiate(coinPrefab);
                coinGO.transform.position = new Vector3(x, baseY + 0.55f, z);
                coinGO.transform.SetParent(parent.transform);
                hideObjectList.Add(coinGO);
                coinGO.SetActive(false);
            }

            return floorGO;
        }
        /// <summary>
        /// Goal floors get a GoalPlane child. MoveNeko floors get a RightPlane on the left lane and
        /// a LeftPlane on the right lane; at x 0 they get neither.
        /// </summary>
        private GameObject createFloorByType(float x, float y, float z, GameObject prefab, Floor.FloorType floorType) {
            GameObject floorGO = Instantiate(prefab);
            floorGO.transform.position = new Vector3(x, y, z);
            floorGO.GetComponent<Floor>().SetFloorType(floorType);
            switch (floorType) {
                case Floor.FloorType.Goal:
                    GameObject goalGO = Instantiate(Resources.Load<GameObject>("Prefabs/Game/Stage/GoalPlane"));
                    goalGO.transform.SetParent(floorGO.transform, false);
                    break;
                case Floor.FloorType.MoveNeko:
                    if (x < 0) {
                        GameObject rightPlaneGO = Instantiate(Resources.Load<GameObject>("Prefabs/Game/Stage/RightPlane"));
                        rightPlaneGO.transform.SetParent(floorGO.transform, false);
                    } else if (0 < x) {
                        GameObject leftPlaneGO = Instantiate(Resources.Load<GameObject>("Prefabs/Game/Stage/LeftPlane"));
                        leftPlaneGO.transform.SetParent(floorGO.transform, false);
                    }
                    break;
            }
            return floorGO;
        }

        /// <summary>
        /// A count of 0 or less checks the whole list; otherwise only the first maxCount entries
        /// are checked. It walks backward so RemoveAt never shifts an entry still to be checked,
        /// and shown items tagged "Coin" move into coinList.
        /// </summary>
        public void ActivateInScreenObjects(int maxCount = 0) {
            if (maxCount <= 0) {
                maxCount = hideObjectList.Count;
            } else {
                maxCount = Mathf.Min(maxCount, hideObjectList.Count);
            }

            for (int i = maxCount - 1; i >= 0; i--) {
                GameObject hideObject = hideObjectList[i];
                if (!checkScreenOut(hideObject.transform.position)) {
                    hideObject.SetActive(true);
                    // リストから削除
                    hideObjectList.RemoveAt(i);

                    if (hideObject.tag == "Coin") {
                        coinList.Add(hideObject);
                    }
                }
            }
        }
        /// <summary>
        /// Inactive coins were taken elsewhere and are just dropped from the list. Active coins
        /// that are off screen and behind the cat in z are deactivated and dropped.
        /// </summary>
        public void RemoveOutScreenCoins(int maxCount = 0) {
            if (maxCount <= 0) {
                maxCount = coinList.Count;
            } else {
                maxCount = Mathf.Min(maxCount, coinList.Count);
            }

            Neko neko = GameController.Instance.Neko;

            for (int i = maxCount - 1; i >= 0; i--) {
                if (i < coinList.Count) {
                    GameObject coin = coinList[i];
                    if (!coin.activeSelf) {
                        // コインが外部で削除されていたらリストからも削除
                        coinList.RemoveAt(i);
                    } else {
                        if (checkScreenOut(coin.transform.position)) {
                            if (coin.transform.position.z < neko.transform.position.z) {
                                coin.SetActive(false);
                                coinList.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        }

        /**
         * 後方(マイナスz方向)へ移動したものを削除
         */
        public void RemoveBackObjects(GameObject neko) {
            // Drops still-hidden items that are off screen behind the cat, so they are never
            // shown; they stay inactive under Floors until it is destroyed.
            for (int i = hideObjectList.Count - 1; i >= 0; i--) {
                GameObject hideObject = hideObjectList[i];
                if (checkScreenOut(hideObject.transform.position)) {
                    if (hideObject.transform.position.z < neko.transform.position.z) {
                        hideObjectList.RemoveAt(i);
                    }
                }
            }
        }

        private bool checkScreenOut(Vector3 pos) {
            Vector3 viewportPoint = Camera.main.WorldToViewportPoint(pos);

            // 画面外かどうか
            if (viewportPoint.x < -1.2f || 1.2f < viewportPoint.x || viewportPoint.y < -1.2f || 1.2f < viewportPoint.y) {
                return true;
            }
            return false;
        }

        /**
         * 足場を一定距離離れたら落とす
         */
        public void FallDownFloor(Transform tr) {
            fallDownFloor(leftFloorList, tr);
            fallDownFloor(rightFloorList, tr);
        }
        /// <summary>
        /// Only the front, nearest-z entry is checked, so at most one floor per lane drops per
        /// call. A marker at z 12 drops a front floor at z 10, since 2 is at least 1.5.
        /// </summary>
        private void fallDownFloor(List<GameObject> floorList, Transform markerTr) {
            if (floorList.Count == 0) {
                return;
            }

            GameObject floorGO = floorList.First();
            if (floorGO == null) {
                return;
            }

            // markerのz位置とfloorのz位置が閾値より離れていたら落下させる
            if (markerTr.position.z - floorGO.transform.position.z >= 1.5f) {
                Floor floor = floorGO.GetComponent<Floor>();
                if (floor != null) {
                    floor.StartFallDown();

                    // リストから削除
                    floorList.Remove(floorGO);
                }
            }
        }
        /// <summary>
        /// Pairs comma-separated left and right cells by position, skipping any column where either
        /// side is empty. The right line must split into at least as many cells as the left.
        /// </summary>
        private List<string[]> createStageDataList(string leftLine, string rightLine) {
            List<string[]> stageList = new List<string[]>();

            string[] leftArray = leftLine.Split(',');
            string[] rightArray = rightLine.Split(',');

            for (int i = 0; i < leftArray.Length; i++) {
                if (leftArray[i].Length == 0 || rightArray[i].Length == 0) {
                    continue;
                }

                // 2行で1値なので配列に
                stageList.Add(new string[] {leftArray[i], rightArray[i]});
            }

            return stageList;
        }
    }
}

/*
 * Runs a cat-selection screen: a row of cats on pedestals that the player drags sideways, with
 * coin purchases for locked cats and a choice that is passed on to the game scene. Start loads
 * each cat prefab from Neko.NekoPrefabDict and stamps its name and cost on it, then reads the
 * purchase record and coin total, then lays out one pedestal and one cat per prefab 1.5 units
 * apart under the group object, centring the saved choice. Dragging moves the group directly. On
 * release, inertiaMove (called from Update) glides the group until it snaps to a slot, and
 * inertiaMoveEnd then selects and focuses the cat at the centre. The moveLocking flag is shared by
 * these paths: it stops the idle spin, gates the drag handlers and is cleared only when a glide
 * ends.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace LanveBex.NekoSelect
{
    public class SceneController : MonoBehaviour
    {
        /// <summary>
        /// Slot spacing along x, and also the scale factor for a focused cat and pedestal and the
        /// lifetime of the purchase star effects.
        /// </summary>
        private const float nekoInterval = 1.5f;

        /// <summary>
        /// Base pedestal scale; the focused pedestal is this times nekoInterval.
        /// </summary>
        private static readonly Vector3 craftBoxScale = new Vector3(50, 35, 60);

        // 星のエフェクト
        public static readonly string[] StarEffects = new string[]
        {
            "Prefabs/NekoSelect/StarsGreenEffect",
            "Prefabs/NekoSelect/StarsYellowEffect",
        };

        // 各コンポーネント
        [Serializable]
        private class Components
        {
            [SerializeField] public GameObject CanvasGO;
            [SerializeField] public GameObject HeaderGO;
            [SerializeField] public GameObject NekoGroupGO;
            [SerializeField] public GameObject NekoCountTextGO;
            [SerializeField] public GameObject CoinTextGO;
            [SerializeField] public GameObject SelectButtonGO;
            [SerializeField] public GameObject BuyButtonGO;
            [SerializeField] public GameObject BuyButtonTextGO;

            /// <summary>
            /// Index 0 is shown when the coins cover the cost, index 1 when they don't.
            /// </summary>
            [SerializeField] public Sprite[] BuyButtonSprites;
        }
        [SerializeField] private Components components;

        // 現在選択中のもの
        private KeyValuePair<int, Neko> selected;

        /// <summary>
        /// Set by a drag start and by SelectNeko; cleared only in inertiaMoveEnd.
        /// </summary>
        private bool moveLocking = false; // ロック中かどうか

        // ネコのリスト
        private List<Neko> nekoList = new List<Neko>();
        
        // 台座(CraftBox)のリスト
        private List<GameObject> craftBoxGOList = new List<GameObject>();

        // ネコのプレハブ
        private Dictionary<string, GameObject> nekoPrefabDict = new Dictionary<string, GameObject>();

        // 慣性移動
        private bool inertiaMoving = false;
        /// <summary>
        /// World x added to the group each frame while gliding; capped at 0.3 on release and kept
        /// at 0.09 or more in size while moving.
        /// </summary>
        private float inertiaMoveX = 0f;

        // 直線移動ベクトル
        private float prevX = 0f;
        /// <summary>
        /// Pointer world x from the previous drag event, so prevX minus prevX2 is the last
        /// movement, used as the release velocity.
        /// </summary>
        private float prevX2 = 0f;


        // 購入済みリスト
        private Dictionary<string, bool> purchasedNekoDict;

        /// <summary>
        /// initNekoPrefabDict must run first because setNekoCountText (via initComponents) and
        /// initNeko iterate nekoPrefabDict, and initComponents must precede initNeko because
        /// initNeko reads purchasedNekoDict.
        /// </summary>
        void Start ()
        {
            AnalyticsManager.LogScreen("NekoSelect");

            initNekoPrefabDict();
            initComponents();
            initNeko();
        }
        
        void Update ()
        {
            Utils.CheckBackKey(() => { Close(); });

            // ロック中でなければ選択ネコを回転させる
            if (!moveLocking && selected.Value != null && selected.Value.NekoEnabled)
            {
                // Spin rate is amount times 100 degrees per second: 100 normally and 250 while the
                // cat is in its jump state, such as right after a purchase.
                float amount = 1f;
                if (selected.Value.CheckState(Neko.MoveState.Jump)) {
                    amount = 2.5f;
                }
                selected.Value.transform.Rotate( new Vector3( 0, amount, 0 ) * Time.deltaTime * 100.0f );
            }

            // Runs every frame; it returns at once unless a release has started a glide.
            inertiaMove();
        }

        public void SelectNeko()
        {
            // Disabling the button stops a second tap from starting a second scene load.
            components.SelectButtonGO.GetComponent<Button>().enabled = false;

            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            nekoList[selected.Key].Select();
            // Faces the chosen cat toward the camera for the exit animation.
            nekoList[selected.Key].transform.localRotation = Quaternion.Euler( new Vector3( 0, 180, 0 ) );
            // Locking stops the idle spin in Update. The name is taken now, so a drag during the
            // fade cannot change the choice.
            moveLocking = true;

            LeanTween.delayedCall( 0.4f, () => 
            {
                AudioManager.Instance.PlaySE(AudioManager.SE.Start);
            } );

            // ゲームスタート画面へ移動
            string nekoName = selected.Value.NekoName;
            // The save happens in the fade-out callback, after the 0.7 s delay, using the name
            // captured above.
            LeanTween.delayedCall( 0.7f, () =>
            {
                Fade.LoadScene("Game").AddOnFadeOutComplete((Fade fade) =>
                {
                    DataSerializer.SetData(DataKeys.SelectedNekoName.ToString(), nekoName, true);
                });
            } );

            AnalyticsManager.SelectNeko(selected.Value.NekoName);
        }
        
        /// <summary>
        /// Spends coins on the selected locked cat, records the purchase and swaps the buy button
        /// for the select button. A cost equal to the coin total is allowed: cost 300 with 300
        /// coins proceeds.
        /// </summary>
        public void BuyNeko()
        {
            if (selected.Value.NekoCost > StageDataManager.Instance.GetCoin())
            {
                return;
            }

            components.BuyButtonGO.GetComponent<Button>().enabled = false;
            
            AudioManager.Instance.PlaySE(AudioManager.SE.GetItem);
            
            Neko neko = selected.Value;
            neko.NekoEnabled = true;
            // The jump also makes Update spin the cat at the faster rate until the jump state
            // ends.
            neko.Jump(10);

            foreach(string effect in StarEffects)
            {
                // Each star effect is placed 3 up and 3 toward +z from the cat and destroyed after
                // nekoInterval seconds.
                GameObject selectEffectGO = Instantiate(Resources.Load<GameObject>(effect));
                selectEffectGO.transform.position = selected.Value.transform.position + new Vector3(0, 3, 3);
                LeanTween.delayedCall( nekoInterval, () =>
                {
                    Destroy(selectEffectGO);
                } );
            }
            StageDataManager.Instance.SubCoin(neko.NekoCost);
            // Marks the name as bought and saves the whole dictionary; initNeko and
            // setNekoCountText count any name present as a key as owned.
            purchasedNekoDict[selected.Value.NekoName] = true;
            DataSerializer.SetData(DataKeys.PurchasedNeko.ToString(), purchasedNekoDict, false);
            setNekoCountText();

            components.BuyButtonGO.SetActive(false);

            // The select button appears 0.8 s after the buy button hides.
            LeanTween.delayedCall(0.8f, () =>
            {
                components.SelectButtonGO.SetActive(true);
            } );

            AnalyticsManager.BuyNeko(selected.Value.NekoName);
        }

        public void Close()
        {
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);

            Fade.LoadScene("Game");
        }
        
        /// <summary>
        /// Starts a drag: locks movement, cancels any glide, records the pointer's world x in both
        /// history fields so a release with no movement has zero velocity, and shrinks the current
        /// cat back to normal.
        /// </summary>
        public void UIPointerBeginDrag(BaseEventData eventData)
        {
            moveLocking = true;
            inertiaMoving = false;
            
            Vector3 mousePos = ((PointerEventData)eventData).position;
            // The z is set to the camera's distance from the z = 0 plane so ScreenToWorldPoint
            // lands on that plane for a camera on the z axis.
            mousePos.z = -Camera.main.transform.position.z;
            Vector3 startPos = Camera.main.ScreenToWorldPoint(mousePos);
            prevX = prevX2 = startPos.x;

            unFocusNeko(selected.Key, selected.Value);
        }

        /// <summary>
        /// Turns the last drag movement into a glide speed and starts the glide; ignored unless a
        /// drag has set the lock.
        /// </summary>
        public void UIPointerEndDrag(BaseEventData eventData)
        {
            if (!moveLocking) {
                return;
            }

            Vector3 mousePos = ((PointerEventData)eventData).position;

            inertiaMoveX = prevX - prevX2;
            // Keeps the sign but caps the size at 0.3: a last movement of -0.5 becomes -0.3.
            inertiaMoveX = Mathf.Min(Mathf.Abs(inertiaMoveX), 0.3f) * Mathf.Sign(inertiaMoveX);
            
            // Below 0.05 the release counts as a stop, and the direction is picked toward the
            // nearer slot.
            if (Mathf.Abs(inertiaMoveX) < 0.05f)
            {
                float groupX = components.NekoGroupGO.transform.position.x;
                // Snap targets are multiples of 1.5 toward zero and one slot further left, e.g.
                // groupX -2.0 gives next -1.5 and prev -3.0; the group x is never positive, so
                // these are the two neighbouring cat slots.
                float next = groupX - groupX % nekoInterval;
                float prev = (groupX - nekoInterval) - (groupX - nekoInterval) % nekoInterval;

                // With groupX -2.0: 2.0 - 1.5 = 0.5 is less than 3.0 - 2.0 = 1.0, so the glide
                // goes +0.1 toward -1.5.
                if (Mathf.Abs(groupX) - Mathf.Abs(next) < Mathf.Abs(prev) - Mathf.Abs(groupX)) {
                    inertiaMoveX = 0.1f;
                } else {
                    inertiaMoveX = -0.1f;
                }
            }
            else if (Mathf.Abs(inertiaMoveX) < 0.1f)
            {
                // Speeds from 0.05 up to 0.1 are raised to 0.1 with the same sign, so slow flicks
                // still reach a slot promptly.
                inertiaMoveX = 0.1f * Mathf.Sign(inertiaMoveX);
            }

            inertiaMoving = true;
        }

        /// <summary>
        /// Moves the group by the pointer's x change since the last event, clamped to the range
        /// from -(count - 1) × 1.5 up to 0; with 5 cats that is -6.0 to 0.
        /// </summary>
        public void UIPointerDrag(BaseEventData eventData)
        {
            if (!moveLocking) {
                return;
            }

            Vector3 mousePos = ((PointerEventData)eventData).position;
            mousePos.z = -Camera.main.transform.position.z;
            Vector3 toPos = Camera.main.ScreenToWorldPoint(mousePos);

            float moveX = toPos.x - prevX;
            Vector3 groupPos = components.NekoGroupGO.transform.position + new Vector3( moveX, 0f, 0f );

            if (groupPos.x > 0f) {
                groupPos.x = 0f;
            } else if (groupPos.x < -nekoInterval * (nekoPrefabDict.Count - 1)) {
                groupPos.x = -nekoInterval * (nekoPrefabDict.Count - 1);
            }
            components.NekoGroupGO.transform.position = groupPos;

            prevX2 = prevX;
            prevX = toPos.x;
        }

        public void Debug_AddCoin(int addCoin)
        {
            StageDataManager.Instance.AddCoin(addCoin);
        }

        /// <summary>
        /// Reads the saved cat name (defaulting to "Default") and creates a pedestal and a cat for
        /// each prefab in dictionary order, each one nekoInterval further along x. Cats with a cost
        /// that are not in the purchase record get an extra half-turn and stay disabled; the others
        /// are enabled. The matching name becomes the selection.
        /// </summary>
        private void initNeko()
        {
            string selectedNeko = DataSerializer.GetData<string>(DataKeys.SelectedNekoName.ToString(), "Default");
            float initX = 0.0f;
            int idx = 0;

            foreach (KeyValuePair<string, GameObject> kvp in nekoPrefabDict)
            {
                GameObject craftBoxGO = Instantiate(Resources.Load<GameObject>("Prefabs/NekoSelect/CraftBox"));
                craftBoxGO.transform.position = new Vector3(initX, 0, 0);
                // With worldPositionStays false, the pedestal's local x under the group becomes
                // initX.
                craftBoxGO.transform.SetParent(components.NekoGroupGO.transform, false);
                craftBoxGOList.Add(craftBoxGO);

                GameObject nekoPrefab = kvp.Value;
                GameObject nekoGO = (GameObject)Instantiate(nekoPrefab, new Vector3(initX, 0.2f, 0), Quaternion.Euler( new Vector3( 0, 180, 0 ) ));
                // Each copy's BlobShadowProjector child is switched off on this screen.
                nekoGO.transform.FindChild("BlobShadowProjector").gameObject.SetActive(false);
                nekoGO.transform.SetParent(components.NekoGroupGO.transform, false);
                Neko neko = nekoGO.GetComponent<Neko>();
                nekoList.Add(neko);

                if (0 < neko.NekoCost && !purchasedNekoDict.ContainsKey(neko.NekoName)) {
                    nekoGO.transform.Rotate( new Vector3( 0, 180, 0 ) );
                } else {
                    neko.NekoEnabled = true;
                }

                if (neko.NekoName == selectedNeko) {
                    selectNekoKeyValue(idx, neko);
                }

                initX += nekoInterval;
                idx++;
            }

            // If no cat matches the saved name, the first slot is selected.
            if (selected.Value == null) {
                selectNekoKeyValue(0);
            }

            // 選択されているネコをステージの真ん中に置く
            components.NekoGroupGO.transform.position = new Vector3(-selected.Value.transform.position.x, components.NekoGroupGO.transform.position.y, 0);
            focusNeko(selected.Key, selected.Value);
        }

        /// <summary>
        /// Shows the select button for an enabled cat. Otherwise it shows the buy button with the
        /// cost and, based on the current coin total, chooses its sprite and whether it can be
        /// tapped.
        /// </summary>
        private void initButton() {
            GameObject nekoGO = selected.Value.gameObject;
            Neko neko = nekoGO.GetComponent<Neko>();
            if (neko.NekoEnabled)
            {
                components.SelectButtonGO.SetActive(true);
                components.BuyButtonGO.SetActive(false);
            }
            else
            {
                components.SelectButtonGO.SetActive(false);
                components.BuyButtonGO.SetActive(true);
                components.BuyButtonTextGO.GetComponent<Text>().text = neko.NekoCost.ToString();

                if (neko.NekoCost <= StageDataManager.Instance.GetCoin())
                {
                    components.BuyButtonGO.GetComponent<Image>().sprite = components.BuyButtonSprites[0];
                    components.BuyButtonGO.GetComponent<Button>().enabled = true;
                }
                else
                {
                    components.BuyButtonGO.GetComponent<Image>().sprite = components.BuyButtonSprites[1];
                    components.BuyButtonGO.GetComponent<Button>().enabled = false;
                }
            }
        }

        /// <summary>
        /// Moves the group one step and slows the step by 5% per frame. It ends at either bound, or
        /// snaps once the speed is at most 0.12 and the group is within 0.1 of a slot. From 0.3 the
        /// step reaches the 0.09 floor after about 24 frames.
        /// </summary>
        private void inertiaMove() {
            if (!inertiaMoving) {
                return;
            }

            float newPosX = components.NekoGroupGO.transform.position.x;
            newPosX += inertiaMoveX;

            if (newPosX > 0f) {
                inertiaMoveEnd(0f);
                return;
            } else if (newPosX < -nekoInterval * (nekoPrefabDict.Count - 1)) {
                inertiaMoveEnd(-nekoInterval * (nekoPrefabDict.Count - 1));
                return;
            }

            // The snap window is 0.2 wide and a step here is at most 0.12, so the group cannot
            // pass a slot without landing in the window.
            if (Mathf.Abs(inertiaMoveX) <= 0.12f)
            {
                // C# % keeps the dividend's sign. For -2.0, -2.0 % 1.5 is -0.5, giving next -1.5,
                // and -3.5 % 1.5 is -0.5, giving prev -3.0.
                float next = (newPosX) - (newPosX) % nekoInterval;
                float prev = (newPosX - nekoInterval) - (newPosX - nekoInterval) % nekoInterval;

                if (Mathf.Abs(newPosX - next) < 0.1f) {
                    inertiaMoveEnd(next);
                    return;
                } else {
                    if (Mathf.Abs(newPosX - prev) < 0.1f) {
                        inertiaMoveEnd(prev);
                        return;
                    }
                }
            }

            Vector3 groupPos = components.NekoGroupGO.transform.position;
            groupPos.x = newPosX;
            components.NekoGroupGO.transform.position = groupPos;

            inertiaMoveX *= 0.95f;

            if (Mathf.Abs(inertiaMoveX) < 0.09f)
            {
                inertiaMoveX = 0.09f * Mathf.Sign(inertiaMoveX);
            }
        }
        /// <summary>
        /// Places the group at a slot or bound, clears the glide and the lock, then selects and
        /// focuses the cat whose slot index is |x| / 1.5 rounded down, e.g. x -3.0 gives index 2.
        /// </summary>
        private void inertiaMoveEnd(float x) {
            Vector3 groupPos = components.NekoGroupGO.transform.position;
            groupPos.x = x;
            components.NekoGroupGO.transform.position = groupPos;

            inertiaMoveX = 0f;
            inertiaMoving = false;
            moveLocking = false;

            int nekoIndex = Mathf.FloorToInt(Mathf.Abs(x) / nekoInterval);
            selectNekoKeyValue(nekoIndex);
            focusNeko(nekoIndex, nekoList[nekoIndex]);
        }

        private void initComponents() {
            if (AdManager.IsEnableBanner())
            {
                Vector2 canvasSize = components.CanvasGO.GetComponent<RectTransform>().sizeDelta;
                RectTransform rt = components.HeaderGO.GetComponent<RectTransform>();
                // Converts a 50-pixel banner height on the device display into canvas units. A
                // 1000-pixel-tall display with a canvas 1920 high gives -96, which moves the
                // header down.
                float bannerHeight = (-50f / DisplaySizePlugin.Height) * canvasSize.y;
                rt.anchoredPosition = new Vector2(0f, bannerHeight);
            }

            // An empty dictionary is the default when nothing has been saved, so the dictionary is
            // never null afterwards.
            purchasedNekoDict = DataSerializer.GetData<Dictionary<string, bool>>(DataKeys.PurchasedNeko.ToString(), new Dictionary<string, bool>());
            setNekoCountText();
            components.CoinTextGO.GetComponent<Text>().text = StageDataManager.Instance.GetCoin().ToString();
        }
        /// <summary>
        /// Counts cats that are free or in the purchase record, reading costs from the prefabs, and
        /// shows it against the total with two digits each, e.g. "03/12".
        /// </summary>
        private void setNekoCountText()
        {
            int purchasedNekoCount = 0;
            foreach (KeyValuePair<string, GameObject> kvp in nekoPrefabDict)
            {
                Neko neko = kvp.Value.GetComponent<Neko>();
                if(neko.NekoCost == 0 || purchasedNekoDict.ContainsKey(neko.NekoName)) {
                    purchasedNekoCount++;
                }
            }
            components.NekoCountTextGO.GetComponent<Text>().text = string.Format("{0:D2}/{1:D2}", purchasedNekoCount, nekoPrefabDict.Count);
        }

        /// <summary>
        /// When no cat is given, it is looked up by index, which relies on nekoList being in the
        /// same order as the slots.
        /// </summary>
        private void selectNekoKeyValue(int idx, Neko neko = null) {
            if (neko == null) {
                neko = nekoList[idx];
            }
            selected = new KeyValuePair<int, Neko>(idx, neko);
        }
        /// <summary>
        /// Enlarges the cat and its pedestal by nekoInterval, starts an enabled cat running, and
        /// refreshes the buttons from the stored selection, so selected must already be set to this
        /// cat.
        /// </summary>
        private void focusNeko(int idx, Neko neko) {
            GameObject nekoGO = neko.gameObject;
            nekoGO.transform.localScale = Vector3.one * nekoInterval;
            if (neko.NekoEnabled) {
                neko.Run(false);
            }
            craftBoxGOList[idx].transform.localScale = craftBoxScale * nekoInterval;
            initButton();
        }
        /// <summary>
        /// Undoes focusNeko: restores scales, turns an enabled cat back to face the camera and
        /// stops it. Its local x is then reset to the nearer multiple of 1.5, e.g. 3.2 gives
        /// candidates 3.0 and 4.5 and takes 3.0. Both buttons are hidden while dragging.
        /// </summary>
        private void unFocusNeko(int idx, Neko neko) {
            GameObject nekoGO = neko.gameObject;
            nekoGO.transform.localScale = Vector3.one;
            if (neko.NekoEnabled) {
                nekoGO.transform.localRotation = Quaternion.Euler( new Vector3( 0, 180, 0 ) );
            }
            neko.Stop();

            craftBoxGOList[idx].transform.localScale = craftBoxScale;

            Vector3 nekoPos = nekoGO.transform.localPosition;
            float next = (nekoPos.x) - (nekoPos.x) % nekoInterval;
            float prev = (nekoPos.x + nekoInterval) - (nekoPos.x + nekoInterval) % nekoInterval;
            if (Mathf.Abs(nekoPos.x - next) < Mathf.Abs(nekoPos.x - prev)) {
                nekoPos.x = next;
            } else {
                nekoPos.x = prev;
            }
            nekoGO.transform.localPosition = nekoPos;

            components.SelectButtonGO.SetActive(false);
            components.BuyButtonGO.SetActive(false);
        }
        /// <summary>
        /// Loads each prefab listed in Neko.NekoPrefabDict and writes the dictionary key as the
        /// name and the "neko_cost" property, read as long and cast to int, onto the prefab's Neko
        /// component; setNekoCountText reads these values straight from the prefabs.
        /// </summary>
        private void initNekoPrefabDict() {
            foreach(KeyValuePair<string, string> kvp in Neko.NekoPrefabDict) {
                GameObject prefab = Resources.Load<GameObject>(kvp.Value);
                Neko neko = prefab.GetComponent<Neko>();
                neko.NekoName  = kvp.Key;
                neko.NekoCost = (int)Properties.GetData<long>("neko_cost", kvp.Key);
                nekoPrefabDict.Add(kvp.Key, prefab);
            }
        }
    }
}

/*
 * Drives the stage select screen: on start it shifts the layout down when a banner ad is shown,
 * derives the page count from the stage total, shows the cleared count and opens the page holding
 * the current stage. Every page change goes through setPage, which updates the page label and
 * arrow buttons and then rebuilds the grid of up to 30 stage buttons. Choosing a stage makes it
 * current and fades to the Game scene, while the ranking button loads a dialog scene additively on
 * top.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LanveBex.StageSelect {
    public class SceneController : MonoBehaviour {
        /// <summary>
        /// Scene references assigned in the Inspector; each sprite array needs at least two
        /// entries, index 0 for the active arrow look and index 1 for the disabled look.
        /// </summary>
        [System.Serializable]
        class Components {
            [SerializeField]
            public GameObject CanvasGO;

            [SerializeField]
            public GameObject ButtonsCanvasGO;

            [SerializeField]
            public GameObject HeaderGO;

            [SerializeField]
            public GameObject ButtonsPanelGO;

            [SerializeField]
            public GameObject PageTextGO;

            [SerializeField]
            public GameObject StageTextGO;

            [SerializeField]
            public GameObject PrevButtonGO;

            [SerializeField]
            public GameObject NextButtonGO;

            [SerializeField]
            public Sprite[] PrevButtonSprite;

            [SerializeField]
            public Sprite[] NextButtonSprite;
        }

        [SerializeField]
        Components components;

        public static SceneController Instance;

        /// <summary>
        /// page is 1-based; maxPage and maxStage are filled in initComponents before the first
        /// setPage.
        /// </summary>
        int page;
        int maxPage;
        int maxStage;
        /// <summary>
        /// Must equal rows times columns in initButtons (6 × 5 = 30), since the grid lays out
        /// exactly that many slots per page.
        /// </summary>
        int stagePerPage = 30;

        void Awake() {
            Instance = this;
        }

        void Start() {
            AnalyticsManager.LogScreen("StageSelect");
            initComponents();
        }

        void initComponents() {
            // バナーが配置される場合
            if (AdManager.IsEnableBanner()) {
                var canvasSizeDelta = components.CanvasGO.GetComponent<RectTransform>().sizeDelta;

                // タイトル位置調整
                var headerRect = components.HeaderGO.GetComponent<RectTransform>();
                // Turns 50 display pixels into canvas units, negative so the header moves down; a
                // 1920-pixel display with a 1280-unit canvas gives -50/1920*1280 ≈ -33.3.
                var headerMove = (-50f / DisplaySizePlugin.Height) * canvasSizeDelta.y;
                headerRect.anchoredPosition = new Vector2(0, headerMove);

                // ボタン解像度
                var referenceResolution = components.ButtonsCanvasGO.GetComponent<CanvasScaler>().referenceResolution;
                // Subtracting the negative offset raises the reference height by the same amount,
                // about 33.3 in that example.
                referenceResolution.y = referenceResolution.y - headerMove;
                components.ButtonsCanvasGO.GetComponent<CanvasScaler>().referenceResolution = referenceResolution;

                // ボタン位置
                var panelRectTrans = components.ButtonsPanelGO.GetComponent<RectTransform>();
                var panelOffsetMax = panelRectTrans.offsetMax;
                // Lowers the panel's top edge by the header shift so the buttons stay below the
                // moved header.
                panelOffsetMax.y += headerMove;
                panelRectTrans.offsetMax = panelOffsetMax;
            }

            maxStage = StageDataManager.Instance.GetStageCount();
            // Rounds up so a partial page counts, e.g. 95 stages give ceil(95/30) = 4 pages.
            maxPage = Mathf.CeilToInt(maxStage / (float)stagePerPage);

            var clearedStage = StageDataManager.Instance.GetClearedStageCount();
            // Pads both numbers to three digits, e.g. 7 cleared of 95 shows "007/095".
            var stageText = string.Format("{0:D3}/{1:D3}", clearedStage, StageDataManager.Instance.GetStageCount());
            components.StageTextGO.GetComponent<Text>().text = stageText;

            // Opens the page holding the current stage: stage 30 gives page 1, stage 31 gives page
            // 2.
            setPage(Mathf.CeilToInt(1f * StageController.GetStage() / stagePerPage));
        }

        void Update() {
            Utils.CheckBackKey(() => {
                // The back key leaves this scene only while the additively loaded dialog's canvas
                // is absent, so a back press inside the dialog does not also close stage select.
                if (GameObject.Find("Canvas_GameCenterDialog") == null) {
                    Close();
                }
            });
        }

        void setPage(int p) {
            page = p;

            var pageText = string.Format("{0}/{1}", p, maxPage);
            components.PageTextGO.GetComponent<Text>().text = pageText;

            // The first page is tested before the last, so page 1 always shows the disabled
            // previous arrow and an enabled next arrow.
            if (page == 1) {
                components.PrevButtonGO.GetComponent<Image>().sprite = components.PrevButtonSprite[1];
                components.NextButtonGO.GetComponent<Image>().sprite = components.NextButtonSprite[0];
                components.PrevButtonGO.GetComponent<Button>().enabled = false;
                components.NextButtonGO.GetComponent<Button>().enabled = true;
            } else if (page == maxPage) {
                components.PrevButtonGO.GetComponent<Image>().sprite = components.PrevButtonSprite[0];
                components.NextButtonGO.GetComponent<Image>().sprite = components.NextButtonSprite[1];
                components.PrevButtonGO.GetComponent<Button>().enabled = true;
                components.NextButtonGO.GetComponent<Button>().enabled = false;
            } else {
                components.PrevButtonGO.GetComponent<Image>().sprite = components.PrevButtonSprite[0];
                components.NextButtonGO.GetComponent<Image>().sprite = components.NextButtonSprite[0];
                components.PrevButtonGO.GetComponent<Button>().enabled = true;
                components.NextButtonGO.GetComponent<Button>().enabled = true;
            }

            initButtons();
        }

        void initButtons() {
            // 5 buttons across and 6 down.
            int rows = 6;
            int columns = 5;
            float spacing = 20f;

            GameObject parent = components.ButtonsPanelGO;

            foreach (Transform child in parent.transform) {
                Destroy(child.gameObject);
            }

            RectTransform parentRectTrans = parent.GetComponent<RectTransform>();
            GameObject prefab = Resources.Load<GameObject>("Prefabs/StageSelect/Button_Stage");
            // The prefab's RectTransform height serves as both width and height of each grid cell.
            float w = prefab.GetComponent<RectTransform>().sizeDelta.y;

            // Half of the space left over by the grid, used to centre it; a panel 800 wide with w
            // = 120 and spacing 20 leaves 800 - 680 = 120, so hh = 60.
            float hh = (parentRectTrans.rect.width - ((w * columns) + (spacing * (columns - 1)))) / 2;
            float hv = (parentRectTrans.rect.height - ((w * rows) + (spacing * (rows - 1)))) / 2;
            float x;
            float y;
            GameObject button;

            for (var i = 0; i < stagePerPage; i++) {
                // Maps the slot to a zero-based stage index; on page 2, slot 0 is button 30 and
                // stage 31.
                int buttonNo = i + (stagePerPage * (page - 1));
                int stageNum = buttonNo + 1;

                // Stops on the last page once stages run out, leaving the remaining slots empty.
                if (stageNum > maxStage) {
                    break;
                }

                // Column is i % 5 and row is i / 5 counted from the top, so slot 7 sits in column
                // 2, row 1; positions are button centres measured from the panel rect's left and
                // top edges.
                x = parentRectTrans.rect.xMin + ((w + spacing) * (i % columns))
                    + (w / 2) + hh;

                y = parentRectTrans.rect.yMax - ((w + spacing) * (i / columns))
                    - (w / 2) - hv;

                button = Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity) as GameObject;
                // With worldPositionStays false, the position given to Instantiate becomes the
                // local position inside the panel, matching the rect coordinates used above.
                button.transform.SetParent(parent.transform, false);
                button.GetComponent<StageButton>().SetStage(stageNum);
                // stageNum is declared inside the loop body, so each listener captures its own
                // stage number.
                button.GetComponent<Button>().onClick.AddListener(() => SelectStage(stageNum));

                if (stageNum > StageDataManager.Instance.GetStageCount()) {
                    // 未ダウンロード
                    button.GetComponent<Button>().enabled = false;
                }
            }
        }

        public void ShowRanking() {
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            SceneManager.LoadScene("StageSelect_GameCenterDialog", LoadSceneMode.Additive);
        }

        public void Close() {
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            Fade.LoadScene("Game");
        }

        /// <summary>
        /// Out-of-range moves return before the sound plays, so the effect is heard only when the
        /// page really changes.
        /// </summary>
        public void NextPage() {
            if (page + 1 > maxPage) {
                return;
            }
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            setPage(page + 1);
        }

        public void PrevPage() {
            if (page - 1 < 1) {
                return;
            }
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            setPage(page - 1);
        }

        public void SelectStage(int stage) {
            AudioManager.Instance.PlaySE(AudioManager.SE.Select);
            StageController.ChangeStage(stage);
            Close();
        }

#region Debug
        /// <summary>
        /// Debug helpers change every stage's state, then call setPage(1) so the grid is rebuilt
        /// from the new data.
        /// </summary>
        public void Debug_AllUnlockStages() {
            for (var i = 1; i <= StageDataManager.Instance.GetStageCount(); i++) {
                StageDataManager.Instance.UnlockStage(i);
            }

            setPage(1);
        }

        public void Debug_AllClearStages() {
            for (var i = 1; i <= StageDataManager.Instance.GetStageCount(); i++) {
                StageDataManager.Instance.ClearStage(i, false);
            }

            setPage(1);
        }

        /// <summary>
        /// Clears every stage except the last one, which is only unlocked.
        /// </summary>
        public void Debug_ClearStages() {
            for (var i = 1; i <= StageDataManager.Instance.GetStageCount(); i++) {
                if (StageDataManager.Instance.GetStageCount() == i) {
                    StageDataManager.Instance.UnlockStage(i);
                } else {
                    StageDataManager.Instance.ClearStage(i, false);
                }
            }

            setPage(1);
        }
#endregion
    }
}

/*
 * Runs the item selection screen. Start shows the coin balance, builds two pages of item buttons
 * from the prefabs in Resources, and wires the arrow buttons that slide the pages and the sun
 * sideways. An unlocked button sets Game.itemIndex and loads the Game scene. A locked one opens an
 * Offers popup: page one items unlock through an ad, page two items through a coin purchase.
 * Offers later calls UnlockItem, which saves the unlock in PlayerPrefs and rewires the button.
 */
using Ads;
using Audio;
using DG.Tweening;
using Zaldefen.UI.Buttons;
using Zaldefen.UI.Popup;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;


namespace Zaldefen.UI {
    public class SelectUI : MonoBehaviour, AsyncScene.IAsyncLoadable {
        #region Vars

        public RectTransform itemListFrame;
        public RectTransform itemListFrame2;
        SelectItemButton[] itemButtons;
        public Text ScoresText;
        public Button ButtonLeft;
        public Button ButtonRight;
        public FadeInOut fs;

        #endregion

        [SerializeField] Transform sun;
        /// <summary>
        /// Starting x of the sun; the right page mirrors it to -isx.
        /// </summary>
        float isx;

        void Awake() {
            isx = sun.position.x;
        }

        void OnEnable() {
            // Paired with OnDisable so the handler is not left on the static event after the
            // screen goes away.
            Global.score += ChangeScore;
        }

        void Start() {
            // Writes the current balance once; after that, ChangeScore runs only when Global.score
            // invokes it.
            ChangeScore(Global.Scores);

            InitItemsLayer();

            ButtonRight.onClick.AddListener(delegate
            {
                // Killing the running tweens first keeps a quick second tap from fighting the
                // previous slide.
                itemListFrame.DOKill();
                itemListFrame2.DOKill();

                // Page one moves 800 units left as page two moves into place; the left arrow
                // reverses these values.
                itemListFrame.DOLocalMoveX(-800, 0.3f);
                ButtonLeft.image.enabled = true;
                itemListFrame2.DOLocalMoveX(0, 0.3f);
                ButtonRight.image.enabled = false;
                sun.DOMoveX(-isx, 0.3f);

                MyUtils.Play(Db.Settings.instance.audioClips.selectRightSwipe);
            });
            ButtonLeft.onClick.AddListener(delegate
            {
                itemListFrame.DOKill();
                itemListFrame2.DOKill();

                itemListFrame.DOLocalMoveX(0, 0.3f);
                ButtonLeft.image.enabled = false;
                itemListFrame2.DOLocalMoveX(800, 0.3f);
                ButtonRight.image.enabled = true;
                sun.DOMoveX(isx, 0.3f);

                MyUtils.Play(Db.Settings.instance.audioClips.selectLeftSwipe);
            });
            // Page one shows first, so only the right arrow starts visible.
            ButtonLeft.image.enabled = false;
            fs.FadeIn(delegate { });
        }


        void Update() {
            if (!Input.GetKeyDown(KeyCode.Escape)) return;

            // Escape closes an open offer popup before leaving the screen; Offers.popup needs
            // Offers.instance to exist.
            if (Offers.popup.activeSelf) Offers.popup.SetActive(false);
            else Back();
        }

        void OnDisable() {
            Global.score -= ChangeScore;
        }

        void ChangeScore(double value) {
            ScoresText.text = value.ToString();
        }

        public void Back() {
            SoundController.Play("click");
            AdmobController.SceneLoading();
            fs.FadeOut(delegate { SceneManager.LoadScene("Start"); });
        }

        public void ShowOffer(Button button) {
            MyUtils.PlayWithIgnoreRaycast(button, "click");
            Offers.Init(PopupType.MainAdd);
        }

        void InitItemsLayer() {
            GameObject[] itemsButtons_ = Resources.LoadAll<GameObject>("Prefabs/Items/Min");
            itemButtons = new SelectItemButton[itemsButtons_.Length];
            // The prefab list is split in half. For 24 prefabs, page one gets 0–11, with 3, 4, 5,
            // 9, 10 and 11 lockable, and page two gets 12–23. An odd count puts the extra prefab
            // on page two.
            for (int i = 0; i < itemsButtons_.Length / 2; ++i) {
                bool isItemLocked = i >= 3 && (i <= 5 || i >= 9);
                // A lockable item stays locked until UnlockItem stores 0 under its ItemLock key; a
                // missing key reads as 1.
                isItemLocked = isItemLocked && PlayerPrefs.GetInt("ItemLock_" + i, 1) > 0;
                var itemButton = Object.Instantiate(itemsButtons_[i]).GetComponent<SelectItemButton>();
                itemButton.lockedImage.SetActive(isItemLocked);
                itemButton.tform.SetParent(itemListFrame, false);
                // A fresh copy per iteration, because the for variable is shared and the closures
                // would otherwise all see its final value.
                int itemIndex = i;
                if (isItemLocked) {
                    itemButton.button.onClick.AddListener(delegate
                    {
                        // Page one items open the ad offer; after the ad, Offers unlocks the index
                        // stored next.
                        Offers.Init(PopupType.ShowAdDesc);
                        Offers.selectorInit(itemIndex);
                        MyUtils.PlayWithIgnoreRaycast(itemButton.GetComponent<CanvasGroup>(), "click");
                    });
                }
                else {
                    AddUnlockedAction(itemButton, itemIndex);
                }

                // Stored at the item's absolute index, which UnlockItem uses directly.
                itemButtons[i] = itemButton;
            }

            for (int i = itemsButtons_.Length / 2; i < itemsButtons_.Length; ++i) {
                // Page 2 candidates are all indices except 12–14 and 18–20. They cost DrinkCoast
                // coins and show MainNeed when the player has less.
                bool isItemLocked = (i <= 11 || i >= 15) && (i <= 17 || i >= 21);
                isItemLocked = isItemLocked && PlayerPrefs.GetInt("ItemLock_" + i, 1) > 0;
                var itemButton = Object.Instantiate(itemsButtons_[i]).GetComponent<SelectItemButton>();
                itemButton.lockedImage.SetActive(isItemLocked);
                itemButton.tform.SetParent(itemListFrame2, false);
                int itemIndex = i;
                if (isItemLocked) {
                    itemButton.button.onClick.AddListener(delegate
                    {
                        // Compares against the same DrinkCoast that Offers.Ok deducts for
                        // SelectorBuy.
                        if (Global.Scores >= Global.DrinkCoast) {
                            Offers.Init(PopupType.SelectorBuy);
                            Offers.selectorInit(itemIndex);
                        }
                        else Offers.Init(PopupType.MainNeed);

                        MyUtils.PlayWithIgnoreRaycast(itemButton.GetComponent<CanvasGroup>(), "click");
                    });
                }
                else {
                    AddUnlockedAction(itemButton, itemIndex);
                }

                itemButtons[i] = itemButton;
            }
        }

        void AddUnlockedAction(SelectItemButton selectItemButton, int itemIndex) {
            selectItemButton.button.onClick.AddListener(delegate
            {
                // PopFruitHandler and PopGlassHandler read this index to build their lists.
                Game.itemIndex = itemIndex;
                MyUtils.PlayWithIgnoreRaycast(selectItemButton.GetComponent<CanvasGroup>(), "click");
                AdmobController.SceneLoading();
                fs.FadeOut(() => SceneManager.LoadScene("Game"));
            });
        }

        internal void UnlockItem(int itemIndex) {
            PlayerPrefs.SetInt("ItemLock_" + itemIndex, 0);
            itemButtons[itemIndex].lockedImage.SetActive(false);
            // Clears the handler that opened the offer before adding the play action, so a tap no
            // longer opens the popup.
            itemButtons[itemIndex].button.onClick.RemoveAllListeners();
            AddUnlockedAction(itemButtons[itemIndex], itemIndex);
            // Publishes the same ItemLock key name that is saved in PlayerPrefs.
            BonusGames.GameRewardManager.buyBuyReward.OnNext("ItemLock_" + itemIndex);
        }

        public bool allowSceneActivation { get; private set; }
    }
}

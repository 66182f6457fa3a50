using UnityEngine;
using UnityEngine.UI;
using Zaldefen.Missions;
using Zaldefen.Mixer;
using Zaldefen.UI;
using Zaldefen.UI.Popup;
using UI.Popup;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The scenes "Start", "Select" and "Game", built as the editor laid them out.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("Start", StartScene);
            Engine.RegisterScene("Select", SelectScene);
            Engine.RegisterScene("Game", GameScene);
        }

        static FadeInOut Fade(Transform canvas)
        {
            // The fade covers the full 1080 by 1920 canvas but takes no raycasts, so it never
            // blocks taps on what lies beneath.
            var image = Img("Fade", canvas, 0, 0, 1080, 1920, "fade");
            image.raycastTarget = false;
            var fade = image.gameObject.AddComponent<FadeInOut>();
            fade.image = image;
            return fade;
        }

        static void Sound(Transform canvas, float x, float y)
        {
            // The button starts with the sound_off sprite, the same one used for mute. No click
            // action is passed here; SoundButton is added afterwards.
            var button = Btn("Sound", canvas, x, y, null, "sound_off");
            var sound = button.gameObject.AddComponent<UI.Buttons.SoundButton>();
            sound.img = button.GetComponent<Image>();
            sound.mute = Art("sound_off");
            sound.notMute = Art("sound_on");
        }

        static void StartScene()
        {
            new GameObject("AsyncPrefabs").AddComponent<AsyncPrefabs>();
            var canvas = Node("Canvas", null, 0, 0, 1080, 1920).transform;
            var ui = canvas.gameObject.AddComponent<UI.Start.StartUI>();
            Btn("Play", canvas, 0, 0, ui.AsyncLoad).onClick.AddListener(ui.Play);
            Btn("License", canvas, 0, -200, ui.License);
            var policy = Btn("Policy", canvas, 0, -350, ui.Policy);
            var popup = Img("LicensePopup", canvas, 0, 0, 800, 1000, "popup").gameObject;
            Txt("LicenseTitle", popup.transform, 0, 300, L("license"));
            // The close button lives inside the popup it points to, so it can only be reached
            // while that popup is shown.
            Btn("LicenseClose", popup.transform, 0, -400).gameObject.AddComponent<PopupOpener>().ObjPOPUP = popup;
            popup.SetActive(false);
            Sound(canvas, 450, 850);
            ui.Set("policyButton", policy).Set("licPopup", popup).Set("click", Clip("click"));
        }

        static void SelectScene()
        {
            var canvas = Node("Canvas", null, 0, 0, 1080, 1920).transform;
            var ui = canvas.gameObject.AddComponent<SelectUI>();
            ui.itemListFrame = Node("Page1", canvas, 0, 0, 800, 1200).Rt();
            // Page2 sits at x 800, one page width to the right of Page1 (which is 800 wide), so
            // the two pages lie side by side.
            ui.itemListFrame2 = Node("Page2", canvas, 800, 0, 800, 1200).Rt();
            ui.ScoresText = Txt("Coins", canvas, 300, 850);
            ui.ButtonLeft = Btn("Left", canvas, -450, 0);
            ui.ButtonRight = Btn("Right", canvas, 450, 0);
            var coins = Btn("AddCoins", canvas, 450, 850);
            coins.onClick.AddListener(() => ui.ShowOffer(coins));
            Btn("Back", canvas, -450, 850, ui.Back);
            ui.Set("sun", Img("Sun", canvas, 300, 700, 200, 200, "sun").transform);
            ui.fs = Fade(canvas);
        }

        static void GameScene()
        {
            new GameObject("Game").AddComponent<Zaldefen.Game>();
            var cam = new GameObject("Main Camera").AddComponent<Camera>();
            // Tagged MainCamera so that Camera.main returns it.
            cam.tag = "MainCamera";
            cam.orthographicSize = 5f;
            cam.transform.position = new Vector3(0, 0, -10);
            new GameObject("SwipeManager").AddComponent<SwipeManager>();

            var canvas = Node("Canvas", null, 0, 0, 1080, 1920).transform;
            // The glass is added as the canvas's first child, so later UI draws over it. It takes
            // no raycasts.
            var glassImage = Img("Glass", canvas, 0, -200, 400, 600);
            glassImage.raycastTarget = false;
            var ui = canvas.gameObject.AddComponent<GameUI>();
            var shake = Txt("Shake", canvas, 0, 300, L("shake"));
            shake.gameObject.AddComponent<Zaldefen.Shake>();
            shake.gameObject.SetActive(false);
            var back = Btn("Back", canvas, -450, 850);
            back.onClick.AddListener(() => ui.Back(back));
            var coins = Btn("AddCoins", canvas, 450, 850);
            coins.onClick.AddListener(() => ui.AddMoney(coins));
            Sound(canvas, 450, 700);

            // This must run before the two lookups below, which read components from the panels it
            // builds. BonusScene receives the same checker.
            var checker = Panels(canvas, glassImage);
            ui.popFH = checker.fruit_noda.GetComponent<PopFruitHandler>();
            ui.GASPop = checker.glass_noda.GetComponent<GlassAndStickersPopup>();
            ui.Set("scorestextInGame", Txt("Coins", canvas, 300, 850)).Set("shake", shake.gameObject)
                .Set("checkerPopup", checker).Set("fs", Fade(canvas));
            Mixer(canvas);
            BonusScene.Build(canvas, checker);
        }

        /// <summary>
        /// The three side panels: fruit, glass and missions, with their buttons.
        /// </summary>
        static CheckerPopup Panels(Transform canvas, Image glassImage)
        {
            var checker = Node("Panels", canvas).AddComponent<CheckerPopup>();
            checker.point = Node("PanelOpen", canvas, 0, 0).Rt();
            foreach (var n in new[] { "f", "g", "h" })
                checker.Set(n + "_idle", Art(n + "_idle")).Set(n + "_open", Art(n + "_open"));
            checker.f_button = Btn("FruitPanelButton", canvas, -450, 500);
            checker.g_butoon = Btn("GlassPanelButton", canvas, -450, 350);
            checker.h_button = Btn("HelpButton", canvas, -450, 200);
            checker.startColorImage = Img("HelpPulse", checker.h_button.transform, 0, 0, 100, 100, "pulse");
            checker.startColorImage.raycastTarget = false;
            // The pulse starts both hidden and fully transparent.
            checker.startColorImage.color = new Color(1, 1, 1, 0);
            checker.startColorImage.gameObject.SetActive(false);

            // Each panel sits at x -700 and is 600 wide, so it spans -1000 to -400. That puts it
            // mostly past the canvas's left edge at -540.
            var fruit = Node("FruitPanel", checker.transform, -700, 0, 600, 800);
            checker.fruit_noda = fruit.Rt();
            var pop = fruit.AddComponent<PopFruitHandler>();
            pop.PerentTransformToFruit = Node("FruitRows", fruit.transform, 0, 0, 550, 500).Rt();
            pop.PerentTransformToToople = Node("Toppings", fruit.transform, 0, 300, 550, 120).Rt();
            pop.ScrollRectDown = Node("FruitScroll", fruit.transform, 0, -100, 550, 500);
            pop.horizontalCall = Engine.Prefab("FruitRow");
            pop.horizontalCall.AddComponent<RectTransform>().sizeDelta = new Vector2(550, 110);
            pop.sizeEmpty = 200;

            var glass = Node("GlassPanel", checker.transform, -700, 0, 600, 800);
            checker.glass_noda = glass.Rt();
            var gas = glass.AddComponent<GlassAndStickersPopup>();
            gas.glassImage = glassImage;
            gas.GlassesTransform = Node("GlassList", glass.transform, 0, 300, 550, 150).Rt();
            gas.StickersTransform = Node("StickerRows", glass.transform, 0, -100, 550, 500).Rt();
            gas.ScrollRectOBJ = Node("StickerScroll", glass.transform, 0, -100, 550, 500);
            gas.sizeEmpty = 300;
            gas.CPicker = Img("ColorPicker", canvas, 300, -200, 300, 300).gameObject.AddComponent<uCPf.ColorPicker>();
            // The color picker tints the glass image directly.
            gas.CPicker.colorChanged.AddListener(c => gas.glassImage.color = c);
            gas.CPicker.gameObject.SetActive(false);
            gas.glassesCallPrefab = ItemButton<Zaldefen.UI.Buttons.GlassButton>("GlassCall");
            gas.stickerCallPrefab = ItemButton<Zaldefen.UI.Buttons.StickerButton>("StickerCall");
            gas.stickersLineryPrefab = Engine.Prefab("StickerRow");
            gas.stickersLineryPrefab.AddComponent<RectTransform>().sizeDelta = new Vector2(550, 110);

            var icons = Node("GlassIcons", glass.transform, 200, 0, 100, 500);
            var popGlass = icons.AddComponent<PopGlassHandler>();
            popGlass.rect = Node("GlassIconList", icons.transform, 0, 0, 100, 500).Rt();
            popGlass.rect.gameObject.AddComponent<VerticalLayoutGroup>().padding = new RectOffset { top = 10, bottom = 10 };
            popGlass.glass_Image = glassImage;
            var clear = Engine.Prefab("ClearGlass");
            clear.AddComponent<RectTransform>();
            clear.AddComponent<Image>().sprite = Art("clear");
            clear.AddComponent<Button>();
            popGlass.clearButton = clear;

            var help = Node("HelpPanel", checker.transform, -700, 0, 600, 800);
            checker.help_noda = help.Rt();
            var missions = Node("Missions", canvas).AddComponent<MissionPopup>();
            missions.perentPopup = help.Rt();
            missions.ActualCal = MissionCard(Img("MissionCard1", help.transform, 0, 200, 550, 250).gameObject);
            // Only the first card is flagged isTwo.
            missions.ActualCal.isTwo = true;
            missions.complitedCall = MissionCard(Img("MissionCard2", help.transform, 0, -100, 550, 250).gameObject);
            var prefab = Engine.Prefab("MissionCard");
            prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(550, 250);
            prefab.AddComponent<Image>();
            // The template card gets the same children as the two placed cards, because it also
            // goes through MissionCard.
            missions.PrefabCall = MissionCard(prefab).gameObject;
            missions.complitedGame = Img("AllDone", help.transform, 0, 0, 550, 200, "all_done").gameObject;
            Txt("AllDoneText", missions.complitedGame.transform, 0, 0, L("eny_complited_missions"));
            missions.complitedGame.SetActive(false);
            return checker;
        }

        /// <summary>
        /// A locked-or-not item button for the glass panel, with its price, lock and mark.
        /// </summary>
        static GameObject ItemButton<T>(string name) where T : Component
        {
            var root = Build.ItemButton(name, out var lockObject, out var price);
            // The Selected mark takes no raycasts. The lock, mark and price are then wired by
            // field name.
            var selected = Img("Selected", root.transform, 0, 0, 100, 100, "selected");
            selected.raycastTarget = false;
            root.AddComponent<T>().Set("lockObject", lockObject).Set("SelectedObject", selected.gameObject)
                .Set("coastText", price);
            return root;
        }

        static MissionCall MissionCard(GameObject card)
        {
            card.GetComponent<Image>().sprite = Art("mission_card");
            var call = card.AddComponent<MissionCall>();
            call.mainDescriptionText = Txt("Goal", card.transform, -50, 50);
            call.remain = Txt("Left", card.transform, -50, -50);
            call.OkImage = Img("Check", card.transform, 200, 0, 80, 80, "check");
            call.OkGreenImage = Img("CheckGreen", call.OkImage.transform, 0, 0, 80, 80, "check_green");
            // The green check starts fully transparent, on top of the plain one.
            call.OkGreenImage.color = new Color(1, 1, 1, 0);
            call.Rewardobject = Node("Reward", card.transform, 200, -80);
            Txt("RewardLabel", call.Rewardobject.transform, -80, 0, L("reward"));
            call.rewardText = Txt("RewardCoins", call.Rewardobject.transform, 0, 0);
            call.coinIcon = Img("CoinIcon", call.Rewardobject.transform, 40, 0, 40, 40, "coin");
            // Shares its place with the coin icon and starts hidden.
            call.RewardIcon = Img("RewardIcon", call.Rewardobject.transform, 40, 0, 60, 60);
            call.RewardIcon.gameObject.SetActive(false);
            return call;
        }

        static void Mixer(Transform canvas)
        {
            var mixer = Node("Mixer", canvas).AddComponent<MixerHandler>();
            mixer.mixerTransform = Img("MixerBody", canvas, 0, 0, 300, 400, "mixer").gameObject.Rt();
            mixer.MixerImage = Img("MixerHead", mixer.mixerTransform, 0, -150, 200, 100);
            mixer.ListSpriteRenderers = Arts("mixer_head", 3);
            mixer.MixerTimeInSecond = 3f;
            // Starts with the mixer_off sprite, which is also the one assigned to mixerStatical.
            mixer.mixerButton = Btn("MixerButton", canvas, 450, 500, null, "mixer_off");
            mixer.mixerStatical = Art("mixer_off");
            mixer.mixerPressed = Art("mixer_on");
        }
    }
}

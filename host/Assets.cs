using System.Collections.Generic;
using Anim;
using Game;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zaldefen;
using Zaldefen.Missions;
using Zaldefen.Mixer;
using Zaldefen.UI.Buttons;
using Zaldefen.UI.Popup;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The Resources assets the scripts load: the managers AsyncPrefabs instantiates, the drinks
    /// and their selection buttons, and the prefabs they hold.
    /// </summary>
    public static class Assets
    {
        /// <summary>
        /// Register builds one selection button and one drink prefab for each index from 0 to 23.
        /// Fruits gives each of these indices its sticker type and glass numbers.
        /// </summary>
        public const int Drinks = 24;
        public const int FruitCount = 21;

        /// <summary>
        /// SoundController adds these to its clips list in this order, so a clip's position here is
        /// also its position there.
        /// </summary>
        static readonly string[] clipNames =
        {
            "click", "idle", "blender", "bOn", "bOff", "mission", "coins", "fx_game_01", "fx_game_02", "fx_puzzle_01",
            "fx_puzzle_02", "fx_puzzle_04", "fx_puzzle_05", "fx_puzzle_06", "empty_ice", "coctail_empty", "coktail_splash"
        };

        /// <summary>
        /// Builds every asset in code and registers it under the name or path the scripts load it
        /// by.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterAsset("PuzzleSlicer", PuzzleSlicer());
            Engine.RegisterAsset("Fruits", Fruits());
            // This must come after Fruits. Building MissionHandler loads the Fruits asset by name
            // to collect its fruit and topping buttons.
            Engine.RegisterAsset("MissionHandler", MissionHandler());
            Engine.RegisterAsset("Admob", Admob());
            Engine.RegisterAsset("AdPopupCanvas", AdPopupCanvas());
            Engine.RegisterAsset("SoundController", SoundController());
            var ads = Engine.Prefab("UnityAds");
            ads.AddComponent<Ads.UnityAd>();
            Engine.RegisterAsset("UnityAds", ads);
            for (var i = 0; i < Drinks; i++)
            {
                // Indices are zero-padded to two digits. For example, 7 gives
                // "Prefabs/Items/Min/Min_07" and "Prefabs/Items/Drink_07".
                Engine.RegisterAsset($"Prefabs/Items/Min/Min_{i:D2}", MinButton(i));
                Engine.RegisterAsset($"Prefabs/Items/Drink_{i:D2}", Drink(i));
            }
        }

        /// <summary>
        /// Page 2's locked drinks (15–17, 21–23) show their price on the lock.
        /// </summary>
        static GameObject MinButton(int i)
        {
            var root = Engine.Prefab($"Min_{i:D2}");
            root.AddComponent<RectTransform>().sizeDelta = new Vector2(150, 150);
            var image = root.AddComponent<Image>();
            image.sprite = Art($"drink_min_{i:D2}");
            root.AddComponent<CanvasGroup>();
            var lockImage = Img("Lock", root.transform, 0, 0, 150, 150, "lock");
            // The lock covers the whole button but takes no raycasts, so a tap passes through to
            // the button's own image.
            lockImage.raycastTarget = false;
            // Drinks / 2 is 12, so indices 12 to 23 get a price text under the lock and 0 to 11
            // get none.
            if (i >= Drinks / 2)
                Txt("Price", lockImage.transform, 0, -50).gameObject.AddComponent<UI.Popup.LockedCoastText>().ThisType = coastType.drink;
            var button = root.AddComponent<SelectItemButton>();
            button.tform = root.Rt();
            button.button = root.AddComponent<Button>();
            button.lockedImage = lockImage.gameObject;
            button.image = image;
            return root;
        }

        static GameObject Drink(int i)
        {
            var root = Engine.Prefab($"Drink_{i:D2}");
            root.AddComponent<SpriteRenderer>().sprite = Art($"liquid_{i:D2}");
            var drink = root.AddComponent<Drink>();
            // Adds a named child of root at a local position. The waterline, camera, corners and
            // spawn points are all hung on root this way.
            Transform Point(string name, float x, float y, float z = 0)
            {
                var go = new GameObject(name);
                go.transform.SetParent(root.transform, false);
                go.transform.localPosition = new Vector3(x, y, z);
                return go.transform;
            }

            drink.waterline = Point("Waterline", 0, 0);
            var line = drink.waterline.gameObject.AddComponent<SpriteRenderer>();
            var lineHandler = drink.waterline.gameObject.AddComponent<DrinkLineHandler>();
            lineHandler.SpList = Arts("waterline", 3);
            lineHandler.stepSecond = 0.2f;
            lineHandler.spRender = line;
            // The camera sits 10 units back on z from the plane where the corners lie.
            drink.cam = Point("DrinkCamera", 0, 0, -10).gameObject.AddComponent<Camera>();
            // The four corners span a 2 by 2 square around the drink's origin, from (-1, -1) to
            // (1, 1).
            drink.Set("pointLeftBottom", Point("LeftBottom", -1, -1)).Set("pointRightBottom", Point("RightBottom", 1, -1))
                .Set("pointRightTop", Point("RightTop", 1, 1)).Set("pointLeftTop", Point("LeftTop", -1, 1));
            // The spawn points lie outside the corner square, at x -1.5 and 1.5 and at y 1 and 2.
            drink.LeftBordToCreate = Point("SpawnLeft", -1.5f, 1f);
            drink.RightBordToCreate = Point("SpawnRight", 1.5f, 2f);
            drink.inSound = Clip($"pour_{i:D2}", 2f);
            drink.outSound = Clip("drink_out", 1f);
            drink.bubblesSound = Clip("bubbles", 1f);
            drink.shakeSound = Clip("shake", 1f);
            drink.things = new Drink.Things[0];
            return root;
        }

        /// <summary>
        /// A thing that drops into the glass; it falls slowly, as if held by the drink.
        /// </summary>
        static GameObject Thing(string name, bool isTubule)
        {
            var go = Engine.Prefab(name);
            go.AddComponent<SpriteRenderer>().sprite = Art(name);
            var body = go.AddComponent<Rigidbody2D>();
            // Gravity is a tenth of normal. With a mass of 100, lighter bodies can barely push the
            // thing aside.
            body.gravityScale = 0.1f;
            body.mass = 100f;
            var thing = go.AddComponent<Thing>();
            thing.dgScaleFactor = 0.5f;
            thing.DestroyColor = Color.white;
            thing.isTubule = isTubule;
            return go;
        }

        static GameObject FruitButton(string name, bool locked, coastType price, bool isIce = false, bool isToople = false)
        {
            var root = ItemButton(name, out var lockObject, out var coastText);
            root.GetComponent<Image>().sprite = Art("button_" + name);
            var button = root.AddComponent<InstFruitButton>();
            button.IDString = name;
            button.isLock = locked;
            button.isIce = isIce;
            button.isToople = isToople;
            button.coastType = price;
            button.lockObject = lockObject;
            button.coastText = coastText;
            // Each button drops its own Thing prefab, named after the button. Only toppings are
            // flagged as tubules.
            button.InstObjects = new List<GameObject> { Thing("Thing_" + name, isToople) };
            return root;
        }

        /// <summary>
        /// These arrays are indexed by position modulo 3. Item 0 gets the first tier, 1 the second,
        /// 2 the third, and then the cycle repeats.
        /// </summary>
        static readonly coastType[] fruitTiers = { coastType.fruit, coastType.fruitMedium, coastType.fruitHard };
        static readonly coastType[] glassTiers = { coastType.glass_s_c, coastType.glass_m_c, coastType.glass_h_c };

        /// <summary>
        /// The catalogue: every other fruit, glass and sticker locked, across the price tiers.
        /// </summary>
        static GameObject Fruits()
        {
            var root = Engine.Prefab("Fruits");
            var fruits = root.AddComponent<Fruits>();
            fruits.This_List = new List<FruitType>();
            fruits.gl_numeric = new List<numericListFromGlass>();
            for (var i = 0; i < Drinks; i++)
            {
                // Cycles through CocktailType values 0, 1 and 2. For example, drink 4 gets 1 and
                // drink 5 gets 2.
                fruits.This_List.Add(new FruitType { thisTypeToStickers = (CocktailType)(i % 3) });
                // Even drinks offer glass numbers 0 to 3, and odd drinks offer 0 to 7. Index 7 is
                // the last one in the eight glass icons and sprites set below.
                fruits.gl_numeric.Add(new numericListFromGlass { numeric_glass = i % 2 == 0 ? new List<int> { 0, 1, 2, 3 } : new List<int> { 0, 1, 2, 3, 4, 5, 6, 7 } });
            }

            fruits.FruitsList = new List<GameObject>();
            for (var i = 0; i < FruitCount; i++)
                fruits.FruitsList.Add(FruitButton($"Fruit{i:D2}", i % 2 == 1, fruitTiers[i % 3]));
            fruits.UpFruitAndToople = new List<GameObject>
            {
                FruitButton("fruit3", false, coastType.fruit, isIce: true),
                FruitButton("Ice2", true, coastType.fruitMedium, isIce: true),
                FruitButton("Tubule1", false, coastType.fruit, isToople: true),
                FruitButton("Tubule2", true, coastType.fruitMedium, isToople: true),
                FruitButton("Tubule3", true, coastType.fruitHard, isToople: true),
            };

            var slice = Engine.Prefab("FruitSlice");
            slice.AddComponent<SpriteRenderer>();
            slice.AddComponent<Rigidbody2D>().gravityScale = 0.1f;
            slice.AddComponent<SliceHandler>().Set("spSlicedList", Arts("slice", 3));
            fruits.fruitDestroyer = slice;

            fruits.gl_ico = Arts("glass_icon", 8);
            fruits.gl_sp = Arts("glass_sprite", 8);
            fruits.PrefabGlasses = Engine.Prefab("GlassIcon");
            fruits.PrefabGlasses.AddComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
            fruits.PrefabGlasses.AddComponent<Image>();

            fruits.glassesList = new List<Glasses>();
            // Glasses are numbered 1 to 6, so n % 3 gives glass 1 the medium tier, glass 2 the
            // hard tier, glass 3 the first tier, and so on. Glasses 3 to 6 start locked.
            for (var n = 1; n <= 6; n++)
                fruits.glassesList.Add(new Glasses
                {
                    coastType = glassTiers[n % 3], keyLock = "glass", NumericKey = n, SpriteButton = Art($"glass_button_{n}"),
                    spriteInScene = Art($"glass_{n}"), StartLOCKED = n > 2
                });

            var animated = Engine.Prefab("StickerOnGlass");
            animated.AddComponent<RectTransform>().sizeDelta = new Vector2(80, 80);
            animated.AddComponent<Image>().raycastTarget = false;
            animated.AddComponent<AnimationStickers>();
            fruits.stickersList = new List<Stickers>();
            // Stickers 1 to 18 follow the glasses' tier cycle. Even ones start locked, 17 and 18
            // are flagged DontneedSticker, and all of them share one animated prefab.
            for (var n = 1; n <= 18; n++)
                fruits.stickersList.Add(new Stickers
                {
                    coastType = glassTiers[n % 3], buttonSprite = Art($"sticker_button_{n}"), DontneedSticker = n > 16,
                    NumericKey = n, Name = $"Sticker {n}", prefabObjectToInstantiate = animated,
                    spListToInstance = Arts($"sticker_{n}", 3), StartLOCKED = n % 2 == 0
                });
            return root;
        }

        /// <summary>
        /// Missions of every type, in the order they come.
        /// </summary>
        static GameObject MissionHandler()
        {
            var root = Engine.Prefab("MissionHandler");
            var handler = root.AddComponent<MainMissionsHandler>();
            var types = new[]
            {
                (MissionType.drinked, 1), (MissionType.added_fruit, 3), (MissionType.shaked, 1), (MissionType.mixed, 1),
                (MissionType.added_ice, 2), (MissionType.watch_ads, 1), (MissionType.added_toople, 2), (MissionType.bay_fruits, 1),
                (MissionType.bay_one_glass, 1), (MissionType.bay_stickers, 2), (MissionType.bay_one_toople, 1),
                (MissionType.play_game, 1), (MissionType.drinked, 5)
            };
            // Missions are numbered from 1 in array order, and each pair's second value goes to
            // N_count_event. Missions 1 and 13 are both drinked, with counts of 1 and 5.
            for (var i = 0; i < types.Length; i++)
                handler.missionList.Add(new Mission { numericMission = i + 1, thisType = types[i].Item1, N_count_event = types[i].Item2 });
            foreach (var go in FruitsAsset.GetComponent<Fruits>().FruitsList)
                handler.IFBListFruit.Add(go.GetComponent<InstFruitButton>());
            // Only buttons flagged isToople (Tubule1 to Tubule3) go to the topping list. The two
            // ice buttons are left out.
            foreach (var go in FruitsAsset.GetComponent<Fruits>().UpFruitAndToople)
                if (go.GetComponent<InstFruitButton>().isToople)
                    handler.IFBListToople.Add(go.GetComponent<InstFruitButton>());
            return root;
        }

        /// <summary>
        /// This loads on every access, so MissionHandler loads the asset once per loop.
        /// </summary>
        static GameObject FruitsAsset => Resources.Load<GameObject>("Fruits");

        static GameObject Admob()
        {
            var root = Engine.Prefab("Admob");
            root.AddComponent<Ads.AdmobController>();
            return root;
        }

        static GameObject AdPopupCanvas()
        {
            var root = Engine.Prefab("AdPopupCanvas");
            root.AddComponent<RectTransform>();
            var offers = root.AddComponent<Offers>();
            // The offer body starts 1500 units below its place. Show moves it to zero, and hide
            // moves it back to -1500.
            var body = Img("OfferBody", root.transform, 0, -1500, 600, 400, "offer_back").gameObject;
            var text = Txt("OfferText", body.transform, 0, 80);
            Btn("OfferOK", body.transform, -120, -120, offers.Ok);
            Btn("OfferClose", body.transform, 120, -120, offers.Close);
            body.SetActive(false);
            offers.Set("bodyObject", body).Set("description", text)
                .Set("show", Sequence(root, body.Rt(), Vector3.zero))
                .Set("hide", Sequence(root, body.Rt(), new Vector3(0, -1500, 0)));
            return root;
        }

        /// <summary>
        /// A disabled Sequenser on host that moves target to value in one step.
        /// </summary>
        public static Sequenser Sequence(GameObject host, RectTransform target, Vector3 value, float duration = 0.2f)
        {
            // Each call adds a new MoveTween and Sequenser pair to host. One host can therefore
            // carry several sequences, each holding a single step.
            var step = host.AddComponent<MoveTween>();
            step.target = target;
            step.Value = value;
            step.duration = duration;
            var sequence = host.AddComponent<Sequenser>();
            sequence.steps.Add(step);
            // The sequence is returned disabled, leaving the caller to decide when it runs.
            sequence.enabled = false;
            return sequence;
        }

        static GameObject SoundController()
        {
            var root = Engine.Prefab("SoundController");
            var controller = root.AddComponent<Audio.SoundController>();
            foreach (var name in clipNames)
                controller.clips.Add(Clip(name, name == "idle" ? 30f : 0.5f));
            return root;
        }

        static GameObject PuzzleSlicer()
        {
            var slice = Engine.Prefab("Slice");
            var rt = slice.AddComponent<RectTransform>();
            var s = slice.AddComponent<BonusGames.Puzzle.Slice>();
            s.rt = rt;
            s.image = slice.AddComponent<Image>();
            s.swap = Sequence(slice, rt, Vector3.zero);
            // swap and back are two separate pairs on the same slice. steps[0] is the only step
            // each one holds.
            s.swapTween = s.swap.steps[0];
            s.back = Sequence(slice, rt, Vector3.zero);
            s.backTween = s.back.steps[0];
            s.Set("etrigger", slice.AddComponent<EventTrigger>());

            var root = Engine.Prefab("PuzzleSlicer");
            root.AddComponent<BonusGames.Puzzle.PuzzleSlicer>().Set("puzzleSettings", new BonusGames.Puzzle.PuzzleSettings
            {
                slicePrefab = slice, sliceCount = new Vector2Int(3, 3), spriteSize = new Rect(0, 0, 300, 300)
            });
            return root;
        }
    }
}

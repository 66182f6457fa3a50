using System.Collections.Generic;
using BonusGames;
using BonusGames.Puzzle;
using BonusGames.Spinner;
using Standard_Assets.Scripts;
using UI.Popup;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The bonus games' part of the Game scene: the offer, the four games and the reward view.
    /// </summary>
    public static class BonusScene
    {
        public static void Build(Transform canvas, CheckerPopup checker)
        {
            var ui = Node("BonusGames", canvas).AddComponent<BonusGameUI>();
            var root = Img("BonusCanvas", canvas, 0, 0, 1080, 1920, "bonus_back");
            root.raycastTarget = false;
            Node("HideTween", root.transform); // GameUI leaves Escape to the bonus games while this is shown
            // The frame starts 1500 units below its place. Show raises it to zero, and hide lowers
            // it back.
            var frame = Node("BonusFrame", root.transform, 0, -1500, 1000, 1400);
            var offer = Node("Offer", frame.transform);
            Txt("OfferTitle", offer.transform, 0, 400, L("bonus_game"));
            var icon = Img("OfferIcon", offer.transform, 0, 100, 300, 300);
            icon.raycastTarget = false;
            Btn("PlayNow", offer.transform, 0, -250, ui.Click).onClick.AddListener(ui.Play);
            Txt("PlayNowText", offer.transform, 0, -250, L("play_now"));
            Btn("Later", offer.transform, 0, -400, ui.Click).onClick.AddListener(ui.Close);
            Txt("LaterText", offer.transform, 0, -400, L("later"));
            var close = Btn("BonusClose", root.transform, 450, 850, ui.Click).gameObject;
            close.GetComponent<Button>().onClick.AddListener(ui.Close);

            var reward = Img("BonusReward", root.transform, 0, -1500, 600, 600, "reward_back").gameObject;
            Txt("BonusRewardText", reward.transform, 0, 250, L("bonus"));
            var rewardIcon = Img("BonusRewardIcon", reward.transform, 0, 0, 300, 300);
            // Every sequence here sits on ui's object. Each call adds its own pair, so no two of
            // the four share a tween.
            var hideBonus = Assets.Sequence(ui.gameObject, reward.Rt(), new Vector3(0, -1500, 0));
            hideBonus.onComplete.AddListener(ui.Close);
            var show = Assets.Sequence(ui.gameObject, frame.Rt(), Vector3.zero);
            show.onComplete.AddListener(ui.PlayShow);
            var hide = Assets.Sequence(ui.gameObject, frame.Rt(), new Vector3(0, -1500, 0));
            hide.onComplete.AddListener(ui.PlayHide);
            // Runs after PlayHide, in the order the listeners were added, so the offer is turned
            // off once the frame has left.
            hide.onComplete.AddListener(() => offer.SetActive(false));

            ui.Set("canvas", root.gameObject).Set("offer", offer).Set("icon", icon).Set("close", close)
                .Set("hide", hide).Set("show", show).Set("bonus", reward).Set("_bonus", rewardIcon)
                .Set("showBonus", Assets.Sequence(ui.gameObject, reward.Rt(), Vector3.zero)).Set("hideBonus", hideBonus)
                .Set("checkerPopup", checker)
                .Set("puzzle", Puzzle(frame.transform, root.gameObject.Rt()))
                .Set("memo", Memo(frame.transform))
                .Set("spinner", Spinner(frame.transform))
                .Set("remember", Remember(frame.transform));
            // The close button, the reward and the whole canvas start hidden, but only after every
            // reference has been wired.
            close.SetActive(false);
            reward.SetActive(false);
            root.gameObject.SetActive(false);
        }

        /// <summary>
        /// A game's object with its settings: theme, icon, attempts text and timer.
        /// </summary>
        static T Game<T>(Transform frame, string name, BonusGame game) where T : BonusGameBehaviour
        {
            var go = Node(name, frame, 0, 0, 1000, 1400);
            // The timer and attempts text sit at the frame's top corners, at x -300 and 300 and y
            // 600 of a frame 1400 tall.
            var timer = Txt(name + "Timer", go.transform, -300, 600).gameObject.AddComponent<Timer>();
            var settings = new GameSettings
            {
                game = game, theme = Clip("theme_" + name, 20f), icon = Art("icon_" + name),
                attemptsText = Txt(name + "Attempts", go.transform, 300, 600), timer = timer
            };
            var behaviour = go.AddComponent<T>();
            behaviour.Set("settings", settings);
            return behaviour;
        }

        static Puzzle Puzzle(Transform frame, RectTransform canvasRect)
        {
            var puzzle = Game<Puzzle>(frame, "Puzzle", BonusGame.Puzzle);
            puzzle.canvasRect = canvasRect;
            // The field is 300 by 300, matching the slicer's 300 by 300 sprite rect. The slices
            // list starts empty.
            puzzle.Set("slices", new List<Slice>()).Set("parent", Node("PuzzleField", puzzle.transform, -150, -150, 300, 300).Rt());
            puzzle.gameObject.SetActive(false);
            return puzzle;
        }

        static Card Card(Transform parent, string name, float x, float y)
        {
            var card = Img(name, parent, x, y, 150, 200, "card").gameObject.AddComponent<Card>();
            var face = Img("Face", card.transform, 0, 0, 150, 200);
            face.raycastTarget = false;
            // Back is added after Face, so it draws over it. Neither takes raycasts, so taps land
            // on the card image itself.
            var back = Img("Back", card.transform, 0, 0, 150, 200, "card_back");
            back.raycastTarget = false;
            card.Set("icon", face.gameObject).Set("back", back.gameObject);
            return card;
        }

        static Memo Memo(Transform frame)
        {
            var memo = Game<Memo>(frame, "Memo", BonusGame.Memo);
            var cards = new List<Card>();
            for (var i = 0; i < 8; i++)
                cards.Add(Card(memo.transform, "MemoCard" + (i + 1), -300 + i % 4 * 200, i < 4 ? 150 : -150));
            memo.Set("cards", cards).Set("delayBeforeBack", 0.5f);
            memo.gameObject.SetActive(false);
            return memo;
        }

        static SpinnerBonusGame Spinner(Transform frame)
        {
            var game = Game<SpinnerBonusGame>(frame, "Spinner", BonusGame.Spinner);
            var toy = Img("SpinnerToy", game.transform, 0, 0, 400, 400);
            var body = toy.gameObject.AddComponent<Rigidbody2D>();
            body.gravityScale = 0f;
            body.mass = 1f;
            body.drag = 1000f; // the toy turns in place: the push of a drag barely moves it
            // The body starts outside the physics simulation.
            body.simulated = false;
            var audio = toy.gameObject.AddComponent<AudioSource>();
            audio.clip = Clip("spin", 1f);
            audio.loop = true;
            toy.gameObject.AddComponent<BonusGames.Spinner.Spinner>().Set("rb2d", body).Set("rect", toy.gameObject.Rt()).Set("audioSource", audio);
            var hint = Txt("SpinHint", game.transform, 0, -300, L("spin_me"));
            game.Set("rb", body).Set("speed", Txt("Speed", game.transform, 0, 400)).Set("bonusText", Txt("BonusSpeed", game.transform, 0, 500))
                .Set("spinners", Arts("spinner", 3).ToArray()).Set("spinner", toy).Set("hint", hint.gameObject)
                .Set("time", 0.5f).Set("color", new Color(1, 1, 1, 0.3f));
            game.gameObject.SetActive(false);
            return game;
        }

        static CocktailRemember Remember(Transform frame)
        {
            var game = Game<CocktailRemember>(frame, "Recall", BonusGame.CocktailRemember);
            var cards = new Card[9];
            for (var i = 0; i < 9; i++)
                cards[i] = Card(game.transform, "RecallCard" + (i + 1), -200 + i % 3 * 200, 250 - i / 3 * 250);
            var cocktail = Img("TargetCocktail", game.transform, 0, -500, 200, 200);
            cocktail.raycastTarget = false;
            // Show moves the cocktail up 20 units to y -480, and hide returns it to its starting y
            // of -500.
            var show = Assets.Sequence(game.gameObject, cocktail.gameObject.Rt(), new Vector3(0, -480, 0), 0.5f);
            show.onComplete.AddListener(() => { cocktail.SetAlpha(1f); cocktail.transform.localScale = Vector3.one; });
            // This is added after the reset, so the cocktail is at full alpha and scale 1 when
            // StartGame runs.
            show.onComplete.AddListener(game.StartGame);
            game.Set("cards", cards).Set("blueCocktail", Art("cocktail_blue")).Set("redCocktail", Art("cocktail_red"))
                .Set("greenCocktail", Art("cocktail_green")).Set("cocktail", cocktail).Set("show", show)
                .Set("hide", Assets.Sequence(game.gameObject, cocktail.gameObject.Rt(), new Vector3(0, -500, 0), 0.5f))
                .Set("delay", 0.5f);
            // Each game is built inactive. Build then wires all four into the bonus UI.
            game.gameObject.SetActive(false);
            return game;
        }
    }
}

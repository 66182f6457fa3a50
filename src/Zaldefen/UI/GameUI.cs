/*
 * Controls the game screen and is reached through the static instance set in Awake. While enabled
 * it keeps the score text in step with Global.score; at start it fades the scene in and
 * initializes the fruit and glass popups once Fruits.instance exists. Each frame, Escape either
 * closes the offer popup or leaves for the Start scene. Swipes become impulses on each non-null
 * tracked rigidbody, and AddExtras and RemoveExtras maintain that list, which InstFruitButton also
 * counts against its cap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ads;
using Game;
using DG.Tweening;
using Zaldefen.UI.Popup;
using UI;
using UI.Popup;
using UI.ScriptableObjectHandler;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Zaldefen.UI
{
    public class GameUI : MonoBehaviour
    {
        internal static GameUI instance;
        [SerializeField] private Text scorestextInGame;
        [SerializeField] private GameObject shake;
        [SerializeField] private FadeInOut fs;
        [SerializeField] private CheckerPopup checkerPopup;
        
        public PopFruitHandler popFH;
        public GlassAndStickersPopup GASPop;

        private static TweenCallback py;

        internal readonly List<Rigidbody2D> rigibody = new List<Rigidbody2D>();

        void Awake()
        {
            // Publishes the shake object through Drink's static field.
            Drink.shake = shake;
            instance = this;
        }

        void OnEnable()
        {
            Global.score += ChangeScore;
        }

        private void ChangeScore(double value)
        {
            scorestextInGame.text = value.ToString();
        }
        
         void OnDisable()
        {
            Global.score -= ChangeScore;
        }

        private IEnumerator Start()
        {
            ChangeScore(Global.Scores);
            fs.FadeIn(() => { });
            // Polls once per frame, so the popups' Initialize calls run only after Fruits.instance
            // is set.
            while (Fruits.instance == null)
            {
                yield return null;
            }
            popFH.Initialize();
            GASPop.Initialize();
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape is ignored while an object named HideTween exists in the scene.
                if (GameObject.Find("HideTween"))
                {
                    return;
                }

                if (Offers.popup.activeSelf)
                {
                    Offers.instance.Close();
                }
                else
                {
                    // Returning skips swipe handling for this frame because the scene is being
                    // left.
                    Back();
                    return;
                }
            }

            Swipe swipeDirection;
            if ((swipeDirection = SwipeManager.swipeDirection) != Swipe.None)
            {
                switch (swipeDirection)
                {
                    case Swipe.Up:
                        // The impulse is velocity times 85, so an up swipe gives about 51 upward
                        // and between -8.5 and 8.5 sideways.
                        ShakeExtrasOnSwipe(new Vector2(UnityEngine.Random.Range(-0.1f, 0.1f), 0.6f));
                        break;
                    case Swipe.Left:
                        ShakeExtrasOnSwipe(new Vector2(UnityEngine.Random.Range(-0.21f, -0.41f), 0.2f));
                        break;
                    case Swipe.Right:
                        ShakeExtrasOnSwipe(new Vector2(UnityEngine.Random.Range(.21f, 0.41f), 0.2f));
                        break;
                }
            }
            
        }

        public void Back(Button button = null)
        {
            Audio.SoundController.AllStop();
            if (button)
            {
                Click(button);
            }

            // Slides any open checker panel back before the fade-out starts.
            checkerPopup.AllAnimationClose();
            AdmobController.SceneLoading();
            // The Start scene loads only when the fade-out completes.
            fs.FadeOut(() => { SceneManager.LoadScene("Start"); });
        }

        public void Click(Button button)
        {
            MyUtils.PlayWithIgnoreRaycast(button.GetComponent<CanvasGroup>(), "click");
        }

        public void AddMoney(Button button)
        {
            Click(button);
            Offers.Init(PopupType.MainAdd);
        }
        
        internal void AddExtras(GameObject go)
        {
            // Only objects with a Thing component are tracked; the stored Rigidbody2D may be null
            // if the object has none, and the shake loop skips those.
            if(go != null && go.GetComponent<Thing>())
                rigibody.Add(go.GetComponent<Rigidbody2D>());
        }
        internal void RemoveExtras(GameObject go)
        {
            // Iterating backwards lets RemoveAt run without skipping entries; destroyed bodies met
            // along the way are pruned as well.
            for (int i = rigibody.Count - 1; i >= 0; i--)
            {
                if (rigibody[i] == null)
                {
                    rigibody.RemoveAt(i);
                    continue;
                }

                if (rigibody[i].gameObject == go)
                {
                    rigibody.RemoveAt(i);
                    // go is destroyed only if it is found in the list.
                    Destroy(go);
                    break;
                }
            }
        }

        void ShakeExtrasOnSwipe(Vector2 velocity)
        {
            foreach (var rigibody in rigibody)
            {
                if (rigibody != null)
                {
                    rigibody.AddForce(velocity * 85, ForceMode2D.Impulse);
                }
            }
        }
    }
}

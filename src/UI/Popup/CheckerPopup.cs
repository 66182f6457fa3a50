/*
 * Drives three slide-out panels (fruit, glass and help), each opened by its own button. Openner
 * moves a panel from its closed x, read from the fruit panel at Start, to point's x. Opening
 * another panel first slides the open one back, and pressing the open panel's button closes it.
 * status records which panel is out and decides every branch, while the button sprites mark the
 * open one. While the popup is enabled, unlock events from GameRewardManager go to the fruit and
 * glass panels, and a pulsing highlight sits on the help button until help is first opened.
 */
using Audio;
using BonusGames;
using Db;
using DG.Tweening;
using UI.ScriptableObjectHandler;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Popup
{
    public class CheckerPopup : MonoBehaviour
    {
        public RectTransform fruit_noda;
        public RectTransform glass_noda;
        public RectTransform help_noda;
        public RectTransform point;

        public Sprite f_idle, f_open;
        public Sprite g_idle, g_open;
        public Sprite h_idle, h_open;
        
        public Image startColorImage;

        /// <summary>
        /// Must match the panel that is actually out, because Openner and AllAnimationClose pick
        /// the transform to slide back from it.
        /// </summary>
        public popup_stat status = popup_stat.all_close;

        public Button f_button,g_butoon,h_button;

        /// <summary>
        /// Closed x for all three panels, read once from fruit_noda in Start before anything moves.
        /// </summary>
        private float xF;

        private void OnEnable()
        {
            // TakeUntilDisable drops the subscription on disable, so re-enabling the popup does
            // not stack subscriptions.
            GameRewardManager.unlocked.TakeUntilDisable(this).Subscribe(key =>
            {
                fruit_noda.GetComponent<IZaldefenHandler>().OnUnlock(key);
                glass_noda.GetComponent<IZaldefenHandler>().OnUnlock(key);
            });
        }

        void Start()
        {
            // The panels stay active for half a second after start before all three are hidden.
            Invoke(nameof(SetInactive), 0.5f);

            // The highlight runs only until the help button stores this key, so it appears on
            // every launch before help was first opened.
            if (!PlayerPrefs.HasKey("start_update_gelp_iner"))
            {
                startColorImage.gameObject.SetActive(true);
                
                colorLerp();
            }

            xF = fruit_noda.localPosition.x;

            f_button.onClick.AddListener(() =>
            {
                Openner(open_elemet.fruit);
            });

            h_button.onClick.AddListener(() =>
            {

                // Pressing help while the highlight shows stores the key and stops the pulse;
                // DOKill finds those tweens because colorLerp tags them with
                // SetTarget(startColorImage).
                if (startColorImage.gameObject.activeSelf)
                {
                    PlayerPrefs.SetString("start_update_gelp_iner","checked");
                    
                    startColorImage.DOKill();
                    startColorImage.gameObject.SetActive(false);
                }

                Openner(open_elemet.help);
            });

            g_butoon.onClick.AddListener(() =>
            {
                Openner(open_elemet.glass);
            });
        }


        void SetInactive()
        {
            fruit_noda.gameObject.SetActive(false);
            glass_noda.gameObject.SetActive(false);
            help_noda.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fades the image alpha to 0.6 over 0.4 s, then to 0 over 0.4 s, and restarts from the
        /// second tween's OnComplete, so it loops until killed.
        /// </summary>
        void colorLerp()
        {
            DOTween.To(() => startColorImage.color, x => startColorImage.color = x, new Color(1, 1, 1, 0.6f), 0.4f).SetTarget(startColorImage)
                .OnComplete(() =>
            {
                DOTween
                    .To(() => startColorImage.color, x => startColorImage.color = x, new Color(1, 1, 1, 0), 0.4f)
                    .SetTarget(startColorImage).OnComplete(colorLerp);
            });
        }

        void Openner(open_elemet element)
        {
            var sounds = Settings.instance.audioClips;
            
            // Taken only when fruit is not already open; pressing the fruit button again while it
            // is open falls to the final else and closes it.
            if (element == open_elemet.fruit && status != popup_stat.fruit_openned)
            {
                fruit_noda.gameObject.SetActive(true);
                // Kills any close tween still running on the panel, whose OnComplete would
                // otherwise deactivate it right after it reopens.
                fruit_noda.DOKill();
                MyUtils.Play(sounds.itemPopupOpen);
                // When another panel is open, that panel slides back to xF first and this one
                // moves out only when it finishes; GetActualTransform is non-null here because
                // status is not all_close.
                if (status != popup_stat.all_close)
                    GetActualTransform().DOLocalMoveX(xF, 0.2f).OnComplete(() =>
                        fruit_noda.DOLocalMoveX(point.localPosition.x, 0.2f));
                else
                    fruit_noda.DOLocalMoveX(point.localPosition.x, 0.2f);
                
                f_button.GetComponent<Image>().sprite = f_open;
                g_butoon.GetComponent<Image>().sprite = g_idle;
                h_button.GetComponent<Image>().sprite = h_idle;
                
                status = popup_stat.fruit_openned;
            }
            else if (element == open_elemet.glass && status != popup_stat.glass_openned)
            {
                glass_noda.gameObject.SetActive(true);
                glass_noda.DOKill();
                MyUtils.Play(sounds.itemPopupOpen);
                if (status != popup_stat.all_close)
                    GetActualTransform().DOLocalMoveX(xF, 0.2f).OnComplete(() =>
                        glass_noda.DOLocalMoveX(point.localPosition.x, 0.2f));
                else
                    glass_noda.DOLocalMoveX(point.localPosition.x, 0.2f);
                
                f_button.GetComponent<Image>().sprite = f_idle;
                g_butoon.GetComponent<Image>().sprite = g_open;
                h_button.GetComponent<Image>().sprite = h_idle;
                
                status = popup_stat.glass_openned;
            }
            else if (element == open_elemet.help && status != popup_stat.help_openned)
            {
                help_noda.gameObject.SetActive(true);
                help_noda.DOKill();
                MyUtils.Play(sounds.missionPopupOpen);
                if (status != popup_stat.all_close)
                    GetActualTransform().DOLocalMoveX(xF, 0.2f).OnComplete(() =>
                        help_noda.DOLocalMoveX(point.localPosition.x, 0.2f));
                else
                    help_noda.DOLocalMoveX(point.localPosition.x, 0.2f);
                
                f_button.GetComponent<Image>().sprite = f_idle;
                g_butoon.GetComponent<Image>().sprite = g_idle;
                h_button.GetComponent<Image>().sprite = h_open;
                
                status = popup_stat.help_openned;
            }
            else
            {
                // Reached when the pressed element is already open; the help panel gets its own
                // close sound.
                MyUtils.Play(status == popup_stat.help_openned ? sounds.missionPopupClose : sounds.itemPopupClose);
               
                AllAnimationClose();
            
                f_button.GetComponent<Image>().sprite = f_idle;
                g_butoon.GetComponent<Image>().sprite = g_idle;
                h_button.GetComponent<Image>().sprite = h_idle;
                
                status = popup_stat.all_close;
            }
        }

        /// <summary>
        /// Leaves status unchanged, so any caller that keeps using the popup must reset it, as
        /// Openner does.
        /// </summary>
        public void AllAnimationClose()
        {
            f_button.GetComponent<Image>().sprite = f_idle;
            g_butoon.GetComponent<Image>().sprite = g_idle;
            h_button.GetComponent<Image>().sprite = h_idle;
            
            switch (status)
            {
                case popup_stat.fruit_openned:
                    // The panel is deactivated only once it reaches xF.
                    fruit_noda.DOLocalMoveX(xF, 0.2f).OnComplete(() => fruit_noda.gameObject.SetActive(false));
                    break;
                case popup_stat.glass_openned:
                    glass_noda.DOLocalMoveX(xF, 0.2f).OnComplete(() => glass_noda.gameObject.SetActive(false));
                    break;
                case popup_stat.help_openned:
                    help_noda.DOLocalMoveX(xF, 0.2f).OnComplete(() => help_noda.gameObject.SetActive(false));
                    break;
            }
        }

        /// <summary>
        /// Returns null when status is all_close.
        /// </summary>
        RectTransform GetActualTransform()
        {
            switch (status)
            {
                case popup_stat.fruit_openned:
                    return fruit_noda;
                case popup_stat.glass_openned:
                    return glass_noda;
                case popup_stat.help_openned:
                    return help_noda;
            }

            return null;
        }
    }
}

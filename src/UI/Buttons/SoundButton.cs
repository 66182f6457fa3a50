/*
 * Toggles the looping "idle" sound each time the button is clicked, after playing the click sound,
 * and swaps the button image between the mute and notMute sprites to match.
 */
using Audio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI.Buttons
{
    public class SoundButton : MonoBehaviour
    {
        public Image img;
        public Sprite mute, notMute;
        /// <summary>
        /// Starts as true, so the first click unmutes: it plays "idle" on loop and shows notMute.
        /// </summary>
        private bool muteBool = true;

        private bool isMute
        {
            set
            {
                if (value)
                {
                    SoundController.Stop("idle");
                    img.sprite = mute;
                }
                else
                {
                    SoundController.Play("idle", true);
                    img.sprite = notMute;
                }

                muteBool = value;
            }
            get
            {
                return muteBool;
            }
        }
        void Start()
        {
            GetComponent<Button>().onClick.AddListener((() =>
            {
                SoundController.Click();
                isMute = !isMute;
            }));
        }
    }
}

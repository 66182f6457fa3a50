/*
 * Handles the title screen. Button callbacks play a click through an AudioSource added in Start,
 * open the license popup or the policy page, and load the Select scene. Escape closes the license
 * popup if it is open, and otherwise quits.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.Start {
    public class StartUI : MonoBehaviour, global::AsyncScene.IAsyncLoadable {
        #region Vars

        [SerializeField] [UsedImplicitly] Button policyButton;
        [SerializeField] GameObject licPopup;
        [SerializeField] AudioClip click;

        #endregion

        void Start() {
            // Click fetches this AudioSource with GetComponent, so it must exist before any button
            // handler runs.
            gameObject.AddComponent<AudioSource>();
            policyButton.gameObject.SetActive(false);
        }

        void Update() {
            if (!Input.GetKeyDown(KeyCode.Escape)) return;

            if (licPopup.activeSelf) licPopup.SetActive(false);
            else Application.Quit();
        }

        [UsedImplicitly]
        public void AsyncLoad() {
            Click();
            // Called through IAsyncLoadable; it plays the click and notifies the ad controller of
            // the scene change.
            Ads.AdmobController.SceneLoading();
        }

        [UsedImplicitly]
        public void Play() {
            SceneManager.LoadScene("Select");
        }

        [UsedImplicitly]
        public void MoreGames() {}

        [UsedImplicitly]
        public void Policy() {
            Click();
            Application.OpenURL("https://docs.example/privacy-policy");
        }

        [UsedImplicitly]
        public void License() {
            Click();
            licPopup.SetActive(true);
        }

        [UsedImplicitly]
        public void Click() {
            GetComponent<AudioSource>().PlayOneShot(click);
        }

        public bool allowSceneActivation { get; private set; }
    }
}

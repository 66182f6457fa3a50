/*
 * Toggles the ObjPOPUP object on and off with each click of the Button on this same object, which
 * Start requires to exist.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Popup {
    public class PopupOpener : MonoBehaviour {
        public GameObject ObjPOPUP;

        private bool status {
            get => ObjPOPUP.activeSelf;
            set => ObjPOPUP.SetActive(value);
        }

        void Start() {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                status = !status;
            });
        }
    }
}

/*
 * Pulses this Text white, its alpha rising from 0.2 to 1.0 and back every 1.6 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaldefen {
    public class Shake : MonoBehaviour {
        Text txt;

        void Awake() {
            txt = GetComponent<Text>();
        }

        void Update() {
            txt.color = new Color(1, 1, 1, Mathf.PingPong(Time.time, 0.8f) + 0.2f);
        }
    }
}

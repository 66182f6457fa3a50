using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BonusGames {
    /// <summary>
    /// Counts down from duration while running, showing "label: seconds left" on its Text, and
    /// raises onComplete once when it reaches zero.
    /// </summary>
    public class Timer : MonoBehaviour {
        public string label;
        public float duration;
        public UnityEvent onComplete = new UnityEvent();

        private float left;
        private bool running;

        public void Run() {
            running = true;
            Show();
        }

        public void Stop() {
            running = false;
        }

        public void Reset() {
            left = duration;
            Show();
        }

        private void Update() {
            if (!running) return;
            left -= Time.deltaTime;
            if (left <= 0f) {
                left = 0f;
                running = false;
            }

            Show();
            if (!running) onComplete.Invoke();
        }

        private void Show() {
            GetComponent<Text>().text = $"{label}: {Mathf.CeilToInt(left)}";
        }
    }
}

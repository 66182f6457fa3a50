/*
 * Waits one frame, then spawns the Drink prefab for itemIndex, padded to two digits (7 loads
 * Prefabs/Items/Drink_07) at z 200.
 */
using UnityEngine;

namespace Zaldefen {
    public class Game : MonoBehaviour {
        [HideInInspector]
        public global::Game.Drink drink;
        internal static int itemIndex;

        System.Collections.IEnumerator Start() {
            yield return null;
            drink = Instantiate(Resources.Load<GameObject> (string.Format ("Prefabs/Items/Drink_{0}", itemIndex.ToString("D2"))), new Vector3(0f, 0f, 200), Quaternion.identity).GetComponent<global::Game.Drink>();
        }

        void OnDisable() {
            StopAllCoroutines();
        }
    }
}

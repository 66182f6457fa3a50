/*
 * Scored object that watches the Drink's empty state. It pays scoresAdded once, when it falls
 * below y -6.2 or is broken by the mixer, and then removes itself through GameUI. Its value drops
 * to 0 once the drink has been empty for more than 3 seconds and returns when the drink holds
 * liquid again.
 */
using UnityEngine;
using Game;
using System.Collections.Generic;

namespace Zaldefen
{
    public class Thing : MonoBehaviour
    {
        const float time = 3f;
        float timer;

        private Drink drnk;
        private bool empty;

        public double scoresAdded = 1;
        private double tempScores = 1;

        public float dgScaleFactor = 1f;

        public Color DestroyColor;

        public bool isTubule;

        /// <summary>
        /// tempScores keeps the value to restore after an empty spell zeroes scoresAdded.
        /// </summary>
        internal void SetUpScores(double scores, bool isEmpty)
        {
            scoresAdded = scores;
            tempScores = scores;
            empty = isEmpty;
        }
 
        void Start()
        {
            // Drink.Filling looks for this tag.
            tag = "Thing";

            drnk = FindObjectOfType<Drink>();
        }

        private bool isDestroyed;

        void FixedUpdate()
        {
            // isDestroyed stops a second payout after either removal path has run.
            if(isDestroyed)
                return;

            if (transform.position.y < -6.2f)
            {
                Global.Scores += scoresAdded;
                UI.GameUI.instance.RemoveExtras(gameObject);
                isDestroyed = true;
            }
        }

        /// <summary>
        /// Мои костыли, мои костыли...
        /// </summary>
        internal void MixerDestroy()
        {
            // Tubules are never broken by the mixer.
            if (isTubule)
                return;

            if (isDestroyed)
                return;

            var element = new Mixer.SliceElement();
            element.listObj = new List<GameObject>();

            // The integer Range excludes its upper bound, so 1 to 4 fragments spawn, tinted
            // DestroyColor and given this body's mass.
            var count = UnityEngine.Random.Range(1, 5);
            for (int i = 0; i < count; i++)
            {
                var go = GameObject.Instantiate(Fruits.instance.fruitDestroyer);
                go.transform.localPosition = transform.localPosition;
                go.GetComponent<SpriteRenderer>().color = DestroyColor;
                go.GetComponent<Rigidbody2D>().mass = GetComponent<Rigidbody2D>().mass;
                go.transform.localScale = new Vector3(dgScaleFactor, dgScaleFactor, dgScaleFactor);
                element.listObj.Add(go);
            }

            Mixer.MixerHandler.Instance.sliceList.Add(element);
            Global.Scores += scoresAdded;
            UI.GameUI.instance.RemoveExtras(gameObject);

            isDestroyed = true;
        }

        void Update()
        {
            if (isDestroyed)
                return;

            // Records when the empty spell began; after 3 seconds the payout becomes 0, and a
            // refill restores tempScores.
            if (drnk.isEmpty && !empty)
            {
                timer = Time.time;
                empty = true;
            }
            else if (drnk.isEmpty && empty && Time.time > timer + time)
                scoresAdded = 0;
            else if (!drnk.isEmpty)
            {
                scoresAdded = tempScores;
                empty = false;
            }
        }
    }
}

/*
 * Gives a slice a random non-null sprite from spSlicedList at start and, once it falls below y
 * -6.2, hands it to MixerHandler for removal.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zaldefen{namespace Mixer{
    public class SliceHandler : MonoBehaviour
    {
        [SerializeField] private List<Sprite> spSlicedList;

        private void Start()
        {
            GetComponent<SpriteRenderer>().sprite = MyUtils.RandomElement_(spSlicedList.Where(t => t != null)
                .ToList());
        }

        /// <summary>
        /// Keeps DestroySlice to a single call for this slice.
        /// </summary>
        private bool isDestroyed;

        private void FixedUpdate()
        {
            if (isDestroyed)
            {
                return;
            }

            if (transform.position.y < -6.2f)
            {
                isDestroyed = true;
                MixerHandler.Instance.DestroySlice(gameObject);
            }
        }
    }
}}

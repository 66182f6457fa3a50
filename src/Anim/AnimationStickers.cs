/*
 * Swaps this object's UI Image to a random sprite from the given list every 0.7 seconds, for as
 * long as the coroutine runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

namespace Anim
{
    public class AnimationStickers : MonoBehaviour
    {
        internal void InitializeAnimation(List<Sprite> InSpList)
        {
            StartCoroutine(
            coroSP(InSpList));
        }

        IEnumerator coroSP(ICollection<Sprite> InSp)
        {
            while (true)
            {
                // The wait comes before the first swap, so the initial sprite stays for 0.7
                // seconds.
                yield return new WaitForSeconds(0.7f);

                GetComponent<Image>().sprite = MyUtils.RandomElement_<Sprite>(InSp);
            }
        }
    }
}

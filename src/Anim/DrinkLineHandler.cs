/*
 * Cycles a SpriteRenderer through SpList in order, spending stepSecond seconds on each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Anim
{
	public class DrinkLineHandler : MonoBehaviour
	{
		public List<Sprite> SpList;

		public float stepSecond;

		public SpriteRenderer spRender;

		/// <summary>
		/// Unity runs an IEnumerator Start as a coroutine, and the list must not be empty, because
		/// index 0 is read first.
		/// </summary>
		private IEnumerator Start()
		{
			var index = 0;
			while (true)
			{
				spRender.sprite = SpList[index];
				
				index++;
				// With three sprites the shown order is 0, 1, 2, 0 and then repeats.
				if (index >= SpList.Count)
					index = 0;

				yield return new WaitForSeconds(stepSecond);
			}
		}
	}
}

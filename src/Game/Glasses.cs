/*
 * Serializable config entries for glasses and stickers whose lock state is kept in PlayerPrefs as
 * the strings "True" or "False". StartLOCKED is the default used when nothing is stored yet.
 * Stickers can also create an animated UI instance of themselves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using JetBrains.Annotations;
using UniRx;
using Zaldefen;
using Zaldefen.UI.Popup;

namespace Game
{
	[Serializable]
	public class Glasses
	{
        public coastType coastType;

		public string ID { get { return string.Format ("glass_{0}", NumericKey); } }
		public string keyString{get{ return string.Format("{0}{1}_itsglassCall", keyLock,NumericKey); }}
		/// <summary>
		/// bool.Parse reads the stored string; the setter writes value.ToString(), which parses
		/// back.
		/// </summary>
		public bool isLock{get{ return bool.Parse(PlayerPrefs.GetString(keyString, StartLOCKED.ToString())); }set{ PlayerPrefs.SetString(keyString, value.ToString());  }}

		public string keyLock;
		public int NumericKey;
		public Sprite SpriteButton;
		public Sprite spriteInScene;

		public bool StartLOCKED;
	}
    [Serializable] public class Stickers
    {
        public coastType coastType = coastType.glass_h_c;

        public Sprite buttonSprite;
        [UsedImplicitly] public bool DontneedSticker;
        public GameObject initedObject;

        public bool					isInst;
        public string				ID { get { return "stick_" + NumericKey; } }
        public string               keyLock = "glass_";
        /// <summary>
        /// With the default keyLock and NumericKey 3 this gives "glass_3_itsglassCall", the same
        /// key a Glasses entry with keyLock "glass_" and NumericKey 3 uses, so the two share one
        /// lock flag.
        /// </summary>
        public string keyString { get { return keyLock+NumericKey + "_itsglassCall"; } }
        public bool isLock { get { return bool.Parse(PlayerPrefs.GetString(keyString, StartLOCKED.ToString())); } set { PlayerPrefs.SetString(keyString, value.ToString()); } }
        public string				Name;
        [UsedImplicitly] public int					NumericKey;
        public GameObject			prefabObjectToInstantiate;
        public List<Sprite>		    spListToInstance;
        [UsedImplicitly] public bool				StartLOCKED;

		/// <summary>
		/// Creates the prefab under the given parent with a random sprite from spListToInstance,
		/// starts its animation from the same list, and records the instance.
		/// </summary>
		public GameObject InstObj(RectTransform parantTransform)
		{
			var newInstanceObject = UnityEngine.Object.Instantiate (prefabObjectToInstantiate, parantTransform);
			newInstanceObject.GetComponent<UnityEngine.UI.Image> ().sprite = MyUtils.RandomElement_(spListToInstance);
			newInstanceObject.GetComponent<Anim.AnimationStickers>().InitializeAnimation(spListToInstance);
			isInst = true;
			initedObject = newInstanceObject;

			return newInstanceObject;
		}

    }
}

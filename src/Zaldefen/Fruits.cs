/*
 * Holds the configured lists of fruits, glasses and stickers on an object kept across scene loads.
 * Awake exposes it through the static instance. Its properties return filtered copies.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;
using System;
using System.Linq;
using Zaldefen.UI.Popup;

namespace Zaldefen
{
	[Serializable]
	public class numericListFromGlass
	{
		[SerializeField]
		public List<int> numeric_glass;
	}

	public class Fruits : MonoBehaviour {

		public List<FruitType> This_List;
		public GameObject fruitDestroyer;
		public List<GameObject> FruitsList;
		public List<GameObject> UpFruitAndToople;
		public List<numericListFromGlass> gl_numeric;
		public List<Sprite> gl_ico;
		public List<Sprite> gl_sp;

		public GameObject PrefabGlasses;
		public List<global::Game.Glasses> glassesList;
        public List<global::Game.Stickers> stickersList;

		public List<GameObject> fruits{
			get {
				// The bool cast drops destroyed or missing objects; each call builds a new list.
				return FruitsList.Where (go => (bool)go).ToList();
			}
		}
        public List<global::Game.Stickers> neededStickers{
			get{
				return stickersList.Where (s => !s.DontneedSticker).ToList ();
			}
		}

		/// <summary>
		/// Set by the latest Awake.
		/// </summary>
		internal static Fruits instance { get; private set; }

		void Awake()
		{
			DontDestroyOnLoad (gameObject);
			instance = this;
		}
	}
}

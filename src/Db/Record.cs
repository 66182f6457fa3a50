using System;
using UnityEngine;

namespace Db
{
	/// <summary>
	/// A rewardable item of the Store: its saved lock key, its puzzle picture and its bonus icon.
	/// </summary>
	[Serializable]
	public class Record
	{
		public string key;
		public Sprite puzzle;
		public Sprite bonus;
	}
}

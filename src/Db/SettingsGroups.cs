using System;
using UnityEngine;

namespace Db
{
	/// <summary>
	/// A bonus game is offered only while more locked keys remain than its launchLimit; time is
	/// its timer in seconds.
	/// </summary>
	[Serializable]
	public class PuzzleSettings
	{
		public int time;
		public int launchLimit;
	}

	[Serializable]
	public class MemoSettings
	{
		public int time;
		public int launchLimit;
	}

	[Serializable]
	public class SpinnerSettings
	{
		public int time;
		public int launchLimit;
		public float angularDrag;
		public float dumping;
		public float multiplier;
		public int lowerRangeBound;
		public int upperRangeBound;
	}

	[Serializable]
	public class CocktailRememberSettings
	{
		public int time;
		public int launchLimit;
		public int attempts;
		public float rememberTime;
	}

	[Serializable]
	public class AudioClips
	{
		public AudioClip offerPopupOpen;
		public AudioClip gamePopupOpen;
		public AudioClip itemPopupOpen;
		public AudioClip itemPopupClose;
		public AudioClip missionPopupOpen;
		public AudioClip missionPopupClose;
		public AudioClip selectLeftSwipe;
		public AudioClip selectRightSwipe;
	}
}

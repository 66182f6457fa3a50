/*
 * Loads the shared game settings asset from Resources on first use and caches it for later calls.
 */
using System;
using Db;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Db
{
	[CreateAssetMenu( menuName = "Settings", fileName = "Settings" )]
	public class Settings : ScriptableObject
	{
		public PuzzleSettings puzzleSettings;
		public MemoSettings memoSettings;
		public SpinnerSettings spinnerSettings;
		public CocktailRememberSettings cocktailRememberSettings;
		public AudioClips audioClips;
		
		private static Settings _instance;
		public static Settings instance
		{
			get
			{
				// The check is false for a destroyed asset too, which triggers a reload.
				if ( !_instance )
				{
					_instance = Resources.Load<Settings>( "Settings" );
				}
				return _instance;
			}
		}
	}
}

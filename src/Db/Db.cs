/*
 * Answers queries about reward records, storing their locked and hidden flags in PlayerPrefs.
 */
using System.Linq;
using UniRx;
using UnityEngine;

namespace Db
{
	public static class Db
	{
		
		/// <summary>
		/// Keeps records not hidden and still locked: ItemLock_ keys count as locked while their
		/// int pref is 1, its default; others while their string pref parses as true, also the
		/// default.
		/// </summary>
		private static System.Collections.Generic.IEnumerable<Record> locked
			=> Store.records.Where( p => PlayerPrefs.GetInt( "key_hide_prefix_" + p.key, 0 ) == 0 && ( p.key.Contains( "ItemLock_" ) ? PlayerPrefs.GetInt( p.key, 1 )==1 : bool.Parse( PlayerPrefs.GetString( p.key, true.ToString() ) ) ) );

		public static System.Collections.Generic.List<string> bonusKeysWoDrinks
			=> locked.Where( p => !p.key.Contains( "ItemLock_" ) ).Select( p => p.key ).ToList();

		/// <summary>
		/// Keeps locked records that have a puzzle sprite.
		/// </summary>
		public static System.Collections.Generic.List<string> puzzleKeys
			=> locked.Where( p => p.puzzle ).Select( p => p.key ).ToList();

		public static Sprite GetPuzzle( string key )
			=> Store.records.First( p => p.key == key ).puzzle;
		
		public static Sprite GetBonus( string key )
			=> Store.records.First( p => p.key == key ).bonus;

		public static void HideKey( string key )
		{
			PlayerPrefs.SetInt( "key_hide_prefix_" + key, 1 );
			PlayerPrefs.Save();
		}
		
		public static void UnlockKey( string key )
		{
			// Writes unlocked in the same format locked reads: 0 for ItemLock_ keys, "False"
			// otherwise.
			if( key.Contains("ItemLock_") )
                PlayerPrefs.SetInt( key, 0 );
            else
            	PlayerPrefs.SetString( key, false.ToString() );

			PlayerPrefs.Save();
		}
	}
}

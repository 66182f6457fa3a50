/*
 * Loads the record table asset from Resources on first use and caches it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Db
{
	public class Store : ScriptableObject
	{
		public Record[] Records;
		
		internal static IEnumerable<Record> records => instance.Records;

		private static Store _instance;
		internal static Store instance
		{
			get
			{
				if ( !_instance )
				{
					_instance = Resources.Load<Store>( nameof( Store ) );
				}
				return _instance;
			}
		}
	}
}

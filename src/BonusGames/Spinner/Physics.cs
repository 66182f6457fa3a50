/*
 * Gives a 2D rigidbody's spin speed, whichever way it turns.
 */
using UnityEngine;

namespace BonusGames.Spinner
{
	public static class Physics
	{
		public static float GetAbsAngularVelocity( Rigidbody2D rb )
		{
			return Mathf.Abs( rb.angularVelocity );
		}
	}
}

/*
 * A non-generic UnityEvent with a string argument, so Unity can serialize it.
 */
using UnityEngine.Events;

namespace BonusGames
{
    public class WinUnity : UnityEvent<string>
    {  }
}

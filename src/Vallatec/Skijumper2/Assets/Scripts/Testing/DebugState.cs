using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Game;

namespace Vallatec.Skijumper2.Assets.Scripts.Testing
{
    /// <summary>
    /// A state that can log debug messages.
    /// </summary>
    public abstract class DebugState : AbstractState
    {
        protected void ShowDebug(string message)
        {
            Debug.Log(GetName() + ": " + message);
        }
    }
}

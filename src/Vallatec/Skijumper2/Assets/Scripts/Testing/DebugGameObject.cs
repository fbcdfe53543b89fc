using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Testing
{
    /// <summary>
    /// A behaviour that can log debug messages.
    /// </summary>
    public abstract class DebugGameObject : MonoBehaviour
    {
        protected void ShowDebug(string message)
        {
            Debug.Log(name + ": " + message);
        }
    }
}

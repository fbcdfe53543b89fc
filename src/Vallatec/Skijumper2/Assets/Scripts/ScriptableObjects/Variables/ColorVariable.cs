using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.ScriptableObjects.Variables
{
    /// <summary>
    /// A colour kept as an asset, e.g. the leader's vest.
    /// </summary>
    public class ColorVariable : ScriptableObject
    {
        public Color Value;
    }
}

/*
 * Unity component exposing an integer identifier that can be set per object in the inspector.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    public class ReplayBodyKey : MonoBehaviour
    {
        public int UniqueIdentifier;
    }
}

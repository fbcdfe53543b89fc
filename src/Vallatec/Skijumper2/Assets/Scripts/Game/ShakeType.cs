/*
 * Kinds of shake: position, rotation, or camera projection.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    public enum ShakeType
    {
        Position,
        Rotation,
        CameraProjection
    }
}

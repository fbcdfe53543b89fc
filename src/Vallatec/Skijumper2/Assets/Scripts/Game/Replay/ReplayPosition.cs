/*
 * Serializable copy of a Unity Vector3's x, y and z, stored as settable floats so ReplayBitPacker
 * can write and restore each axis.
 */
using System;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    [Serializable]
    public class ReplayPosition
    {
        public ReplayPosition(){}

        public ReplayPosition(Vector3 vector)
        {
            X = vector.x;
            Y = vector.y;
            Z = vector.z;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
    }
}

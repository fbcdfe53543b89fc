/*
 * Serializable copy of a Unity Quaternion's four components; the parameterless constructor leaves
 * all of them at zero. ReplayBitPacker writes and reads W before X, Y and Z.
 */
using System;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    [Serializable]
    public class ReplayRotation
    {
        public ReplayRotation()
        {
        }

        public ReplayRotation(Quaternion quaternion)
        {
            this.X = quaternion.x;
            this.Y = quaternion.y;
            this.Z = quaternion.z;
            this.W = quaternion.w;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }
        public float W { get; set; }
    }
}

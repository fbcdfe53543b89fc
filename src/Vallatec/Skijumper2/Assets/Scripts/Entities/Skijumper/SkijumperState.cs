/*
 * Jumper states as bit flags that combine; for example, Flying with BothFeet is 0x0C, and Wait is
 * zero.
 */
using System;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper
{
    [Flags]
    public enum SkijumperState
    {
        Wait = 0x00,
        Sliding = 0x01,
        Jump = 0x02, Flying = 0x04, BothFeet = 0x08, Telemark = 0x10, Fallen = 0x20, Completed = 0x40, DNS = 0x80
    }
}

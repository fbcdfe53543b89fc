using System;

namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    /// <summary>
    /// A computer-run opponent; never stored.
    /// </summary>
    [Serializable]
    public class CpuPlayer : Player
    {
    }
}

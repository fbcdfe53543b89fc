using System;
using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    /// <summary>
    /// One recorded frame: a step for each registered body.
    /// </summary>
    [Serializable]
    public class ReplayStepCollection : List<ReplayStep>
    {
    }
}

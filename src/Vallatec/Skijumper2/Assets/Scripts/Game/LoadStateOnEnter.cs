using System;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// Sits on the fade animator's faded state: runs the Action set by the screen when the fade
    /// reaches that state.
    /// </summary>
    public class LoadStateOnEnter : StateMachineBehaviour
    {
        public Action Action { get; set; }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Action action = Action;
            Action = null;
            if (action != null)
            {
                action();
            }
        }
    }
}

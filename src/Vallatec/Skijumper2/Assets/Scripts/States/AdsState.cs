/*
 * Game state that shows its canvas while active, switching the canvas object on in Enter and off
 * in Exit.
 */
using System;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Game;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    public class AdsState : AbstractState
    {
        public Canvas canvas;

        public override void Enter(AbstractState from)
        {
            canvas.gameObject.SetActive(true);
        }

        public override void Exit(AbstractState to)
        {
            canvas.gameObject.SetActive(false);
        }

        public override String GetName()
        {
            return "Ads";
        }

        /// <summary>
        /// Empty: this class polls no input and never leaves the state by itself.
        /// </summary>
        public override void Tick()
        {
            
        }
    }
}

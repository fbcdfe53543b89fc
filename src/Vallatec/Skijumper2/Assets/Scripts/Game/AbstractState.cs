using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using JetBrains.Annotations;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// Base for every game screen state. GameManager calls Enter, then Tick on each update, then
    /// Exit when moving to another state.
    /// </summary>
    public abstract class AbstractState : EventHandler
    {
        protected AbstractState()
        {
        }

        /// <summary>
        /// Gets or sets the game manager holding the states. 
        /// </summary>
        public GameManager Manager { get; [UsedImplicitly] set; }
        /// <summary>
        /// Called by GameManager when entering to this game state.
        /// </summary>
        public abstract void Enter(AbstractState from);
        /// <summary>
        /// Called by GameManager when exiting from this state going to new game state.
        /// </summary>
        /// <param name="to">Next game state</param>
        public abstract void Exit(AbstractState to);
        /// <summary>
        /// Called by GameManager during update loop.
        /// </summary>
        public abstract void Tick();
        /// <summary>
        /// Returns the name of the game state. Used with game logs.
        /// </summary>
        public abstract string GetName();
    }    
}

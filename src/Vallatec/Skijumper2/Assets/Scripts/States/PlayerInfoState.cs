/*
 * Shows the current player's screen while the state is active: Enter turns the canvas on and calls
 * the panel's Show on every visit, Exit turns the canvas off, and each Tick checks Escape, which,
 * like Menu, has the manager switch to the main menu.
 */
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    /// <summary>
    /// The current player's screen: the player panel, with Escape back to the main menu.
    /// </summary>
    public class PlayerInfoState : AbstractState, IBackToMainMenu
    {
        public Canvas canvas;
        public PlayerPanel playerPanel;

        public override void Enter(AbstractState from)
        {
            canvas.gameObject.SetActive(true);
            playerPanel.Show();
        }

        public override void Exit(AbstractState to)
        {
            canvas.gameObject.SetActive(false);
        }

        public override string GetName()
        {
            return GameStates.PlayerInfo;
        }

        public override void Tick()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Menu();
            }
        }

        public void Menu()
        {
            Manager.SwitchState(GameStates.MainMenu);
        }
    }
}

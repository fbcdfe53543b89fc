/*
 * Game state that shows its canvas only while active; Tick watches for Escape and calls Menu,
 * which asks the manager to switch to the state named MainMenu.
 */
using Vallatec.Skijumper2.Assets.Scripts.UI;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Game;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    public class CreditsState : AbstractState, IBackToMainMenu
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

        public override string GetName()
        {
            return "Credits";
        }

        public override void Tick()
        {
            // GetKeyDown is true only on the press frame, so holding Escape switches once.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Menu();
            }
        }

        public void Menu()
        {
            Manager.SwitchState("MainMenu");
        }
    }
}

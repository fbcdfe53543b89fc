/*
 * Shows a points summary canvas while active, hides it on exit, and returns to the main menu on
 * Escape or when Menu is called.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    public class PointsSummaryState : AbstractState, IBackToMainMenu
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
            return "PointsSummary";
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
            // "MainMenu" is the name MainMenuState.GetName returns.
            Manager.SwitchState("MainMenu");
        }
    }
}

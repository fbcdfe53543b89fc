using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    /// <summary>
    /// The hill records: a TabControl over the personal, local and world record tables (TableHillRecords) and
    /// the Play Games leaderboards' best scores (TableGpgHillRecords); Escape goes back to the main menu.
    /// </summary>
    public class HillRecordsState : AbstractState, IBackToMainMenu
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
            return GameStates.HillRecords;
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

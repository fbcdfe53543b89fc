using System.Collections.Generic;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    /// <summary>
    /// Choice of the practice hills, which LevelManager plays in turn: the unlocked hills as ButtonHillLevel
    /// tiles, a click selects or unselects one, and HillService.PracticeHills keeps the choice in the order
    /// chosen. Escape goes back to the main menu.
    /// </summary>
    public class HillSelectState : AbstractState, IBackToMainMenu
    {
        public Canvas canvas;
        public GameObject HillLevelButtonPrefab;
        public GameObject HillSpaceGO;

        /// <summary>
        /// The tiles are made anew on each visit, so a hill bought since shows too.
        /// </summary>
        public override void Enter(AbstractState from)
        {
            canvas.gameObject.SetActive(true);
            foreach (var old in HillSpaceGO.GetComponentsInChildren<ButtonHillLevel>())
            {
                old.gameObject.SetActive(false);
                Destroy(old.gameObject);
            }
            foreach (Hill hill in Manager.HillService.GetUnlockedHills())
            {
                ButtonHillLevel tile = Instantiate(HillLevelButtonPrefab).GetComponent<ButtonHillLevel>();
                tile.SetHill(hill);
                if (Manager.HillService.PracticeHills.Contains(hill.Id))
                {
                    tile.Select();
                }
                tile.OnClick.AddListener(() => OnHillClick(hill, tile));
                tile.transform.SetParent(HillSpaceGO.transform, false);
            }
        }

        private void OnHillClick(Hill hill, ButtonHillLevel tile)
        {
            var practiceHills = new List<int>(Manager.HillService.PracticeHills);
            if (practiceHills.Remove(hill.Id))
            {
                tile.Unselect();
            }
            else
            {
                practiceHills.Add(hill.Id);
                tile.Select();
            }
            Manager.HillService.PracticeHills = practiceHills;
        }

        public override void Exit(AbstractState to)
        {
            canvas.gameObject.SetActive(false);
        }

        public override string GetName()
        {
            return GameStates.HillSelect;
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

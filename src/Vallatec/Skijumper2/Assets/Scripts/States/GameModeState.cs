/*
 * Shows the game-mode canvas while this state is active and, on entering, refreshes each
 * ButtonGameEvent found under it with its event's name and whether it can be pressed, both read
 * from EventService. Leaving hides the canvas again. Escape in Tick and the Menu handler both
 * switch to the main menu. OnPractice and OnTutorial hand over to LevelManager, which starts a
 * game of that type with no event.
 */
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using Vallatec.Skijumper2.Assets.Scripts.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    /// <summary>
    /// Choice of game: an event (one ButtonGameEvent each, open while the event is unlocked), practice on the
    /// chosen practice hills, or the tutorial again; Escape goes back to the main menu.
    /// </summary>
    public class GameModeState : AbstractState, IBackToMainMenu
    {
        public Canvas canvas;

        public override void Enter(AbstractState from)
        {
            // The canvas is activated first because GetComponentsInChildren skips inactive objects
            // by default, so while it is still hidden no button would be found and refreshed.
            canvas.gameObject.SetActive(true);
            foreach (var button in canvas.GetComponentsInChildren<ButtonGameEvent>())
            {
                IGameEventResults gameEvent = Manager.EventService.GetEvent(button.GameEvent);
                button.Name.text = gameEvent.Name;
                // A button opens only while both flags hold, so an event that is unlocked but
                // outside its dates stays disabled.
                button.SetInteractable(gameEvent.Unlocked && gameEvent.UnlockedBetweenDates);
            }
        }

        public override void Exit(AbstractState to)
        {
            canvas.gameObject.SetActive(false);
        }

        public override string GetName()
        {
            return GameStates.GameMode;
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

        public void OnPractice()
        {
            LevelManager.Instance().StartGame(GameType.Practice, GameEvent.None);
        }

        public void OnTutorial()
        {
            LevelManager.Instance().StartGame(GameType.Tutorial, GameEvent.None);
        }
    }
}

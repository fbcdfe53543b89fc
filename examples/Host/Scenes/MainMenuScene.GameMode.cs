/*
 * Builds the game-mode screen under a GameModeState canvas: one ButtonGameEvent for each GameEvent
 * value except None, followed by practice, tutorial and back buttons wired to the state's
 * handlers.
 */
using System;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using Vallatec.Skijumper2.Assets.Scripts.States;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class MainMenuScene
    {
        // One button an event, named after it (e.g. NordicCupButton), then practice, the tutorial and back.
        private static void BuildGameMode()
        {
            var mode = State<GameModeState>("GameMode", out var canvas);
            foreach (GameEvent gameEvent in Enum.GetValues(typeof(GameEvent)))
            {
                // None gets no button.
                if (gameEvent == GameEvent.None) continue;
                var button = Button(gameEvent + "Button", canvas, "").gameObject.AddComponent<ButtonGameEvent>();
                button.GameEvent = gameEvent;
                // The event button is created with an empty label; its Name points at that label's
                // Text, found under the button.
                button.Name = button.GetComponentInChildren<Text>();
            }
            Button("PracticeButton", canvas, "Practice", mode.OnPractice);
            Button("TutorialButton", canvas, "Tutorial", mode.OnTutorial);
            Button("GameModeBackButton", canvas, "Back", mode.Menu);
        }
    }
}

/*
 * Starts the assigned event as an Event-type game when its Button is clicked, disabling the button
 * first so a repeated click cannot start it twice.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public class ButtonGameEvent : MonoBehaviour
    {
        public GameEvent GameEvent;

        public Text Name;

        public GameObject DatePanel;

        private Button button;

        private void Awake()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(StartEvent);
        }

        public void StartEvent()
        {
            // Disabled before the game starts and not re-enabled by this class; a caller must use
            // SetInteractable(true) to allow another start.
            SetInteractable(false);
            LevelManager.Instance().StartGame(GameType.Event, GameEvent);
        }

        public void SetInteractable(bool active)
        {
            button.interactable = active;
        }
    }
}

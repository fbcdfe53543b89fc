/*
 * Runs the player HUD: Awake hides its canvas and wires the player button, and InitializeHUD shows
 * it again, filled from the current player or, with no players, as a create prompt or an
 * authenticating notice. It redraws on coin-update and language-change events received through
 * EventManager. The player button opens the player panel, or, when there are no players, a
 * ModalPanel dialog where the typed name is kept on endEdit and checked on OK. The quit dialog
 * saves to the cloud before quitting.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EventHandler = Vallatec.Skijumper2.Assets.Scripts.Game.Events.EventHandler;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class PlayerHUD : EventHandler
    {
        public Text PlayerName;
        public Text Coins;
        public Text Level;
        public Text Points;
        public Slider ProgressBar;
        public Button PlayerInfoButton;
        public GameObject playerInfo;
        public ModalPanel modalPanel;
        private string playerName;
        private PlayerPanel playerPanel;

        public void Awake()
        {
            // The canvas stays hidden until InitializeHUD runs; GetComponentInParent also finds a
            // Canvas on this object itself.
            gameObject.GetComponentInParent<Canvas>().enabled = false;
            // The true argument lets this find the PlayerPanel even while it is inactive.
            playerPanel = playerInfo.GetComponentInChildren<PlayerPanel>(true);
            PlayerInfoButton.onClick.AddListener(OnShowPlayerInfoDialog);
        }

        /// <summary>
        /// Each listener added here is removed in UnsubscribeEvents, so the two lists must stay
        /// paired.
        /// </summary>
        public override void SubscribeEvents()
        {
            EventManager.Instance.AddListener<PlayerCoinsUpdatedEvent>(OnCoinsUpdated);
            EventManager.Instance.AddListener<LanguageChangedEvent>(OnLanguageChanged);
        }

        public override void UnsubscribeEvents()
        {
            EventManager.Instance.RemoveListener<PlayerCoinsUpdatedEvent>(OnCoinsUpdated);
            EventManager.Instance.RemoveListener<LanguageChangedEvent>(OnLanguageChanged);
        }

        private void OnCoinsUpdated(PlayerCoinsUpdatedEvent e)
        {
            Debug.Log("PlayerCoinsUpdatedEvent Update HUD");
            InitializeHUD();
        }

        private void OnLanguageChanged(LanguageChangedEvent e)
        {
            InitializeHUD();
        }

        public void InitializeHUD()
        {
            // Every branch turns this object and its canvas back on; they differ only in what the
            // labels show.
            if (GameManager.Instance().PlayerService.GetPlayers().Count > 0)
            {
                gameObject.SetActive(true);
                gameObject.GetComponentInParent<Canvas>().enabled = true;
                ProgressBar.gameObject.SetActive(true);
                PlayerName.text = GameManager.Instance().PlayerService.CurrentPlayer.Name;
                Coins.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HUD_Coins"), GameManager.Instance().PlayerService.CurrentPlayer.Coins);
                Level.text = GameManager.Instance().PlayerService.CurrentPlayer.ExperienceLevel.ToString();
                // Shows experience against the amount for the next level, e.g. "150 / 400".
                Points.text = GameManager.Instance().PlayerService.CurrentPlayer.ExperiencePoints.ToString() + " / " + GameManager.Instance().PlayerService.GetExpToNextLevel().ToString();
                // Both operands are cast to float to avoid integer division; 150 over 400 gives
                // 0.375 rather than 0.
                ProgressBar.value = (float) GameManager.Instance().PlayerService.CurrentPlayer.ExperiencePoints / (float) GameManager.Instance().PlayerService.GetExpToNextLevel();                
            }
            else
            {
                Debug.Log("No players found");
                if (!GameManager.Instance().Authenticating)
                {
                    gameObject.SetActive(true);
                    gameObject.GetComponentInParent<Canvas>().enabled = true;
                    PlayerName.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Player_Create");
                    // The plus sign in the level slot goes with the create-player prompt.
                    Level.text = "+";
                    ProgressBar.gameObject.SetActive(false);
                }
                else
                {
                    // While authenticating, the level and points texts keep whatever they held
                    // before.
                    gameObject.SetActive(true);
                    gameObject.GetComponentInParent<Canvas>().enabled = true;
                    PlayerName.text = SmartLocalization.LanguageManager.Instance.GetTextValue("MainMenu_Authenticating");
                    ProgressBar.gameObject.SetActive(false);
                }
            }
        }

        private void OnShowPlayerInfoDialog()
        {            
            // With no players the button starts player creation instead of opening the panel.
            if(GameManager.Instance().PlayerService.GetPlayers().Count == 0)
            {
                Debug.Log("Show new player dialog");
                ShowNewPlayerDialog();
            }
            else
            {
                Debug.Log("ShowPlayerDialog");
                // The player info object and its canvas are activated before the panel is asked to
                // show.
                playerInfo.gameObject.SetActive(true);
                playerInfo.gameObject.GetComponentInParent<Canvas>().enabled = true;                
                playerPanel.Show();
            }
        }

        public void ShowNewPlayerDialog()
        {
            Debug.Log("ShowPlayerDialog");
            // Either button closes the panel before its action runs; Cancel clears the stored name
            // and OK tries to create the player.
            modalPanel.Choice(new ModalPanelDetails
            {
                title = SmartLocalization.LanguageManager.Instance.GetTextValue("Player_Add"),
                question = SmartLocalization.LanguageManager.Instance.GetTextValue("Player_Add_Question"),
                button1Details = new EventButtonDetails()
                {
                    action = new UnityAction(DialogClosed),
                    buttonTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Cancel")
                },
                button2Details = new EventButtonDetails()
                {
                    action = new UnityAction(PlayerAdded),
                    buttonTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Ok")
                },
                inputField = new InputFieldDetails()
                {
                    endEdit = NewPlayerInput
                }
            });
        }

        /// <summary>
        /// Receives the field's text only when editing ends, so playerName holds the last committed
        /// entry, not each keystroke.
        /// </summary>
        private void NewPlayerInput(string name)
        {
            playerName = name;
        }

        /// <summary>
        /// Serves as the cancel action of several dialogs, the quit dialog included; it only clears
        /// the pending name.
        /// </summary>
        private void DialogClosed()
        {
            playerName = string.Empty;
        }

        private void PlayerAdded()
        {
            // An empty name and a reserved name both lead to the same "choose another name"
            // dialog.
            if (!string.IsNullOrEmpty(playerName) && !GameManager.Instance().PlayerService.IsNameReserved(playerName))
            {
                Debug.Log("New player added");
                GameManager.Instance().PlayerService.CreateNewPlayer(playerName);
                // Cleared after creation so a later dialog does not start with a stale name.
                playerName = string.Empty;
                InitializeHUD();
            }
            else
            {
                // Its OK only clears playerName; nothing here reopens the name dialog.
                modalPanel.Choice(new ModalPanelDetails
                {
                    title = SmartLocalization.LanguageManager.Instance.GetTextValue("Player_Reserved"),
                    question = SmartLocalization.LanguageManager.Instance.GetTextValue("Player_ChooseAnotherName"),
                    button1Details = new EventButtonDetails()
                    {
                        action = new UnityAction(DialogClosed),
                        buttonTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Ok")
                    }
                });
            }
        }

        public void ShowQuitConfirmationDialog()
        {
            Debug.Log("Confirm to exit?");
            // The product name is formatted into the localized quit title.
            modalPanel.Choice(new ModalPanelDetails
            {
                title = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("MainMenu_Quit"), Application.productName),
                question = SmartLocalization.LanguageManager.Instance.GetTextValue("MainMenu_Quit_Confirmation"),
                button1Details = new EventButtonDetails()
                {
                    action = new UnityAction(DialogClosed),
                    buttonTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Cancel")
                },
                button2Details = new EventButtonDetails()
                {
                    action = new UnityAction(Exit),
                    buttonTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Ok")
                }
            });
        }

        public void Exit()
        {
            GameManager.Instance().SaveToCloud();
            Debug.Log("Main Menu Exit Application");
            Application.Quit();
        }
    }
}

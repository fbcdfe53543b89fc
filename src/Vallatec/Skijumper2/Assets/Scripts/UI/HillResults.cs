/*
 * Drives the hill results screen: shows which hill of the event has just been done, opens the
 * leaderboard, and leaves either to the next hill or, after confirmation, to the main menu. Both
 * exits first play a fade-to-white animation and hand the follow-up LevelManager call to the
 * animator's LoadStateOnEnter behaviour. confirmToExit tracks whether the quit dialog is open,
 * which changes what Escape does.
 */
using System;
using System.Collections.Generic;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class HillResults : MonoBehaviour
    {
        public Color HillHighlightColor;
        public Button MainMenu;
        public ModalPanel modalPanel;
        
        [Header("Texts")]
        public Text hillOutofXText;

        [Header("Animator")]
        public Animator fadeToWhiteAnimator;

        private IHillService hillService;
        private IPointsService pointsService;
        private List<Hill> hillsList;
        private bool confirmToExit;

        private void Start()
        {
            hillService = GameManager.Instance().HillService;
            pointsService = GameManager.Instance().PointsService;

            // Same choice as the preview screen: the event's hills, or every hill when no event is
            // running.
            if (pointsService.CurrentEvent == null)
            {
                Debug.Log("All hills to debugging");
                hillsList = hillService.GetHills();
            }
            else
            {
                hillsList = pointsService.CurrentEvent.Hills;
            }

            InitializeHillData();
        }

        private void InitializeHillData()
        {
            if (hillsList != null)
            {
                // LevelIndex is zero-based, so index 2 in a five-hill event passes 3 and 5 to the
                // localized format.
                hillOutofXText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HillResults_HillOutOfX"), LevelManager.Instance().LevelIndex + 1, hillsList.Count);
            }
        }

        /// <summary>
        /// Shows the leaderboard.
        /// </summary>
        public void ShowLeaderboard()
        {
            hillService.ShowLeaderboard();
        }

        public void Update()
        {
            // The first Escape opens the quit dialog; a second Escape while it is open quits at
            // once, without the fade.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!confirmToExit)
                {
                    ConfirmExitToMainMenu();
                }
                else
                {
                    Debug.Log("Quit to main menu");
                    LevelManager.Instance().QuitGame();
                }
            }
        }

        public void ConfirmExitToMainMenu()
        {
            confirmToExit = true;
            // Both buttons clear confirmToExit, so after Cancel the next Escape reopens the
            // dialog.
            modalPanel.Choice(new ModalPanelDetails()
            {
                title = SmartLocalization.LanguageManager.Instance.GetTextValue("GameMenu_QuitTitle"),
                question = SmartLocalization.LanguageManager.Instance.GetTextValue("GameMenu_QuitToMainMenu"),
                button1Details = new EventButtonDetails()
                {
                    action = () => { confirmToExit = false; Debug.Log("Close dialog"); },
                    buttonTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Cancel"),
                },
                button2Details = new EventButtonDetails()
                {
                    action = () =>
                    {
                        confirmToExit = false;
                        Debug.Log("Quit to main menu");
                        // QuitGame is deferred to the fade animation rather than called here.
                        FadeToWhite(() => LevelManager.Instance().QuitGame());
                    },
                    buttonTitle = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Ok"),
                }
            });
        }

        public void NextHill()
        {
            FadeToWhite(()=> LevelManager.Instance().LevelNext());
        }

        private void FadeToWhite(Action action)
        {
            // The fade object is activated before the trigger so its Animator is running when Fade
            // is set.
            fadeToWhiteAnimator.gameObject.SetActive(true);
            LoadStateOnEnter behaviour = fadeToWhiteAnimator.GetBehaviour<LoadStateOnEnter>();
            // The action is handed to the behaviour before the trigger, so it is in place when the
            // fade state is entered.
            behaviour.Action = action;
            fadeToWhiteAnimator.SetTrigger("Fade");
        }
    }
}

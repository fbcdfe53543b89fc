/*
 * Lists every hill as a button and lets the player buy locked hills with coins. On entry the state
 * shows its canvas, fetches the hill and player services from GameManager and builds the buttons
 * once, sorted by hill type. Each button gets a handler from OnHillClick that is bound to its own
 * hill. For a locked hill, that handler opens a confirm dialog. Confirming spends coins, unlocks
 * the hill, records analytics, updates achievements with the Four Hills check from
 * CheckFourHillsUnlock, and saves to the cloud.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.GameEvents;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using SmartLocalization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    public class HillsState : AbstractState, IBackToMainMenu
    {
        public Canvas canvas;
        public GameObject HillLevelButtonPrefab;
        public GameObject HillSpaceGO;
        public ModalPanel modalPanel;

        /// <summary>
        /// Both services are fetched again from GameManager on every Enter, and the click handlers
        /// use them later.
        /// </summary>
        private IHillService hillService;
        private IPlayersService playerService;
        /// <summary>
        /// Set after the first build, so later entries into this state do not add a second set of
        /// buttons.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Missing services or prefab references are only logged, and InitializeHills still runs
        /// afterwards.
        /// </summary>
        public override void Enter(AbstractState from)
        {
            canvas.gameObject.SetActive(true);
            modalPanel.gameObject.SetActive(false);

            hillService = GameManager.Instance().HillService;
            playerService = GameManager.Instance().PlayerService;

            if (hillService == null || playerService == null)
            {
                Debug.Log("Unable to initialize one of the services");
            }

            if (HillLevelButtonPrefab == null || HillSpaceGO == null)
                Debug.Log("Missing required gameobjects!");

            InitializeHills();
        }

        public override void Exit(AbstractState to)
        {
            canvas.gameObject.SetActive(false);
        }

        public override string GetName()
        {
            // Must match the name MainMenuState passes when it fades to the hill screen.
            return "Hills";
        }

        public override void Tick()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Menu();
            }
        }

        /// <summary>
        /// Switches by state name; "MainMenu" is the name MainMenuState.GetName returns.
        /// </summary>
        public void Menu()
        {
            Manager.SwitchState("MainMenu");
        }

        private void InitializeHills()
        {
            if (!isInitialized)
            {
                // Sorting by HillType fixes the order in which buttons are added under
                // HillSpaceGO, and so their sibling order under that parent.
                var hillList = hillService.GetHills().OrderBy(c => c.HillType).ToList();

                foreach (Hill hill in hillList)
                {
                    // instaniate the HillLevelButton prefab as a child of HillSpaceGO
                    GameObject newButton = Instantiate(HillLevelButtonPrefab);
                    ButtonHillLevel hlb = newButton.GetComponent<ButtonHillLevel>();
                    hlb.SetHill(hill);
                    // OnHillClick is called here once per hill and returns a new delegate bound to
                    // this hill and this button, so each button acts on its own hill.
                    hlb.OnClick.AddListener(OnHillClick(hill, hlb));
                    // Passing false for worldPositionStays keeps the prefab's local layout under
                    // the new parent instead of its world position.
                    newButton.transform.SetParent(HillSpaceGO.transform, false);
                }
                isInitialized = true;
            }
        }

        /// <summary>
        /// Builds the click handler for one hill button. A click on an unlocked hill only logs. For
        /// a locked hill, the player's coins are compared with the price. With enough coins, a
        /// Cancel/OK choice opens and OK runs the unlock; otherwise a not-enough-coins message is
        /// shown. For example, with 300 coins and a price of 500, the last dialog appears.
        /// </summary>
        private UnityAction OnHillClick(Hill h, ButtonHillLevel hlb)
        {
            return () => {
                Debug.Log("You clicked hill " + h.Name);

                if (!h.Unlocked)
                {
                    // This check only decides which dialog opens; ConsumeCoins takes the coins
                    // later, when the player confirms.
                    if (playerService.CurrentPlayer.Coins >= h.Price)
                    {
                        modalPanel.Choice(new ModalPanelDetails()
                        {
                            title = LanguageManager.Instance.GetTextValue("Hill_Unlock"),
                            question = string.Format(LanguageManager.Instance.GetTextValue("Hill_Unlock_Question"), h.Name, h.Price),
                            button1Details = new EventButtonDetails()
                            {
                                action = () => { Debug.Log("Close dialog"); return; },
                                buttonTitle = LanguageManager.Instance.GetTextValue("Button_Cancel")
                            },
                            button2Details = new EventButtonDetails()
                            {
                                action = () =>
                                {
                                    // unlock hill
                                    Debug.Log("Unlocking hill " + h.Name);
                                    // ConsumeCoins reports whether it could take the price; a
                                    // false result shows the unable-to-unlock message instead of
                                    // unlocking.
                                    if (playerService.ConsumeCoins(h.Price))
                                    {
                                        // Analytics, the button state, achievements and the cloud
                                        // save are updated only when the hill service confirms the
                                        // unlock.
                                        if (hillService.UnlockHill(h.Id))
                                        {
                                            // HillsUnlocked is counted after UnlockHill, so it
                                            // already includes this hill.
                                            Analytics.CustomEvent(AnalyticsEvents.HillUnlocked, new Dictionary<string, object>()
                                            {
                                                { "HillId", h.Id },
                                                { "HillName", h.Name },
                                                { "HillPrice", h.Price },
                                                { "PlayerLevel", playerService.CurrentPlayer.ExperienceLevel },
                                                { "HillsUnlocked", hillService.GetUnlockedHills().Count }
                                            });

                                            // update button visual state
                                            hlb.SetLockStatus(hillService.GetHill(h.Id).Unlocked);

                                            // Both counters advance by one on each successful hill
                                            // unlock.
                                            GameManager.Instance().Achievements.Increment("ACHIEVEMENT_ID_1");
                                            GameManager.Instance().Achievements.Increment("ACHIEVEMENT_ID_2");

                                            // The Four Hills achievement is unlocked when this
                                            // purchase completes that event's hill set.
                                            if (CheckFourHillsUnlock())
                                            {
                                                GameManager.Instance().Achievements.Unlock("ACHIEVEMENT_ID_3");
                                            }

                                            // Flushed after every achievement change in this
                                            // branch, including the optional unlock above.
                                            GameManager.Instance().Achievements.FlushAchievements();

                                            // The cloud save comes last, after the coins, the
                                            // unlock and the achievements have all changed.
                                            GameManager.Instance().SaveToCloud();
                                        }
                                    }
                                    else
                                    {
                                        modalPanel.Choice(new ModalPanelDetails()
                                        {
                                            title = LanguageManager.Instance.GetTextValue("Hill_Unlock"),
                                            question = string.Format(LanguageManager.Instance.GetTextValue("Hill_Unlock_UnableToUnlockHill"), h.Name),
                                            button1Details = new EventButtonDetails()
                                            {
                                                action = () => { Debug.Log("Close dialog"); return; },
                                                buttonTitle = LanguageManager.Instance.GetTextValue("Button_Ok")
                                            }
                                        });
                                    }


                                    return; 
                                },
                                buttonTitle = LanguageManager.Instance.GetTextValue("Button_Ok")
                            }
                        });
                    }
                    else
                    {
                        // Shown when coins are below the price; no coins are taken.
                        modalPanel.Choice(new ModalPanelDetails()
                        {
                            title = LanguageManager.Instance.GetTextValue("Hill_Unlock"),
                            question = string.Format(LanguageManager.Instance.GetTextValue("Hill_Unlock_NotEnoughCoins"), h.Name),
                            button1Details = new EventButtonDetails()
                            {
                                action = () => { Debug.Log("Close dialog"); return; },
                                buttonTitle = LanguageManager.Instance.GetTextValue("Button_Ok")
                            }
                        });
                    }
                }
        };
    }
        
    /// <summary>
    /// Returns true when every hill of the Four Hills event is among the unlocked hills. With four
    /// target hills of which three are unlocked, the intersection has 3 elements against a target
    /// count of 4, so the result is false. An empty target list gives 0 == 0 and so true.
    /// </summary>
    private bool CheckFourHillsUnlock()
    {
            // target hills
            List<Hill> fourHillTargets = GameManager.Instance().EventService.GetEvent(GameEvent.FourHills).Hills;

            // get current unlocked hills and count the ones from the target hills
            List<Hill> unlockedHills = hillService.GetUnlockedHills();
            // Intersect keeps each matching hill once and compares Hill objects by Hill's own
            // equality, so the match depends on how Hill defines it.
            int unlockedTargetHills = fourHillTargets.Intersect(unlockedHills).Count();
            int targetHillCount = fourHillTargets.Count();

            return (unlockedTargetHills == targetHillCount);
        }

    }
}

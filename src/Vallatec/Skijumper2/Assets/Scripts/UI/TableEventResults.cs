/*
 * Shows the standings of the current event in a Table, rewards the current player for a podium
 * finish, and offers leaderboard, replay, next-level and quit actions. Awake fetches the player
 * and points services from GameManager. Start builds the columns, adds one row per result in
 * descending points order through CreatePointEntryRow and CreateResultEntry, then starts the
 * table's render engine. While rows are built, the current player's row also reports the score to
 * the Google Play Games leaderboard, grants experience, raises a reward event and sets the event's
 * IsLeader flag.
 */
using UnityEngine;
using SLS.Widgets.Table;
using System.Linq;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Table))]
    public class TableEventResults : MonoBehaviour
    {
        public int limit;

        public Text CoachText;
        public GameObject CoachPanel;
        public GameObject ResultsPanel;
        public Button LeaderboardButton;
        public Text TitleText;
        public bool showPrize = false;
        [Header("Animator")]
        public Animator fadeToWhiteAnimator;

        private IPlayersService playerService;
        private IPointsService pointsService;

        private Table table;

        // Use this for initialization
        void Awake()
        {
            playerService = GameManager.Instance().PlayerService;
            pointsService = GameManager.Instance().PointsService;

            // A missing service is only logged; execution continues into the code below.
            if (playerService == null || pointsService == null)
            {
                Debug.LogError("Unable to initialize services");
            }

            if (TitleText != null && pointsService.CurrentEvent != null)
            {
                TitleText.text = pointsService.CurrentEvent.Name;
            }
        }

        void Start()
        {
            // The table is built only when an event exists and has at least one individual result;
            // otherwise the results panel is hidden.
            if (pointsService.CurrentEvent != null && pointsService.CurrentEvent.IndividualResults.Values.Count > 0)
            {
                table = GetComponentInChildren<Table>();

                table.ResetTable();

                // Columns must be added after ResetTable and before Initialize, in the same order
                // as the elements CreateResultEntry adds to each row: rank, player name, optional
                // prize, total points.
                table.AddTextColumn("#", HorizontalAlignment.LEFT, 12, 24);
                table.AddTextColumn(string.Empty, null);

                if (showPrize)
                {
                    table.AddTextColumn(SmartLocalization.LanguageManager.Instance.GetTextValue("Points_Prize"), HorizontalAlignment.RIGHT);
                }
                table.AddTextColumn(SmartLocalization.LanguageManager.Instance.GetTextValue("Points_TotalPoints"), HorizontalAlignment.RIGHT);

                table.Initialize();

                CreatePointEntryRow();

                table.StartRenderEngine();
            }
            else
            {
                ResultsPanel.gameObject.SetActive(false);
                Debug.Log("First hill no points yet!");
            }

            // Without an event or a leaderboard id there is no leaderboard to open, so the button
            // is hidden.
            if (pointsService.CurrentEvent == null || string.IsNullOrEmpty(pointsService.CurrentEvent.LeaderBoardId))
            {
                LeaderboardButton.gameObject.SetActive(false);
            }
        }

        private void CreatePointEntryRow()
        {
            // Results map player id to points; sorting descending gives rank 1 to the highest
            // total.
            var resultsOrdered = from c in pointsService.CurrentEvent.IndividualResults
                                 orderby c.Value descending
                                 select c;

            int index = 1;
            foreach (var result in resultsOrdered)
            {
                CreateResultEntry(index, result);
                index++;
                // A limit of 0 means no cap. With limit 3, index becomes 4 after the third row and
                // the loop stops, so three rows appear; a current player ranked below the cut gets
                // no row and no reward.
                if (index > limit && limit != 0)
                {
                    break;
                }
            }
        }

        private void CreateResultEntry(int index, KeyValuePair<int, double> score)
        {
            // The prize depends on the player's experience level and this row's rank, and it is
            // computed for every row so it can fill the prize column.
            int prize = pointsService.CurrentEvent.EventReward(playerService.CurrentPlayer.ExperienceLevel, index);
            // Rewards and score reporting happen only on the current player's row and only when a
            // CoachPanel is assigned.
            if (score.Key == playerService.CurrentPlayer.Id && CoachPanel != null)
            {
                if (!string.IsNullOrEmpty(pointsService.CurrentEvent.LeaderBoardId) && GameManager.Instance().Authenticated && Application.internetReachability != NetworkReachability.NotReachable)
                {
                    // ReportScore takes a long, so points are scaled by GPGMultiplyer and any
                    // remaining fraction is cut off by the cast.
                    Social.ReportScore((long)(score.Value * GameConstants.GPGMultiplyer), pointsService.CurrentEvent.LeaderBoardId, success =>
                    {
                        if (success)
                        {
                            Debug.Log(pointsService.CurrentEvent.Name + " results reported");
                        }
                        else
                        {
                            Debug.Log(pointsService.CurrentEvent.Name + " results failed to report");
                        }
                    });
                }
                // Rank 1 earns winner experience and ranks 2 and 3 earn podium experience; both
                // show the coach panel and raise a RewardReceivedEvent with this row's prize.
                // Lower ranks get nothing here.
                if (index == 1)
                {
                    playerService.AddExperiencePoints(GameConstants.CupWinnerExperiance);
                    CoachPanel.SetActive(true);
                    CoachText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GameEvent_Winner");
                    EventManager.Instance.Raise(new Entities.Events.RewardReceivedEvent(GameManager.Instance().PlayerService.CurrentPlayer.Id, prize));
                }
                else if (index < 4)
                {
                    playerService.AddExperiencePoints(GameConstants.CupPodiumExperience);
                    CoachPanel.SetActive(true);
                    CoachText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("GameEvent_Podium");
                    EventManager.Instance.Raise(new Entities.Events.RewardReceivedEvent(GameManager.Instance().PlayerService.CurrentPlayer.Id, prize));
                }
            }

            if (score.Key == playerService.CurrentPlayer.Id)
            {
                // Set on the current player's row even without a CoachPanel, so it is true only
                // when that player ranks first among the rows built.
                pointsService.CurrentEvent.IsLeader = index == 1 ? true : false;
                Debug.Log("Leader currently! : " + pointsService.CurrentEvent.IsLeader);
            }

            // A fresh GUID serves as the row uid, so no two rows share one.
            Datum datum = Datum.Body(Guid.NewGuid().ToString());
            datum.Elements.CreateElement(index.ToString());
            datum.Elements.CreateElement(playerService.GetPlayer(score.Key).Name);
            if (showPrize)
            {
                datum.Elements.CreateElement(prize.ToString());
            }
            // Points are shown with two decimals, e.g. 245.5 as "245.50".
            datum.Elements.CreateElement(score.Value.ToString("0.00"));

            table.data.Add(datum);
        }

        /// <summary>
        /// Shows the event's leaderboard directly when already authenticated; otherwise it signs in
        /// first and shows the leaderboard only if sign-in succeeds.
        /// </summary>
        public void ShowLeaderboard()
        {
            if (GameManager.Instance().Authenticated)
            {
                Debug.Log("Show leaderboard: " + pointsService.CurrentEvent.LeaderBoardId);
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(pointsService.CurrentEvent.LeaderBoardId);
            }
            else
            {
                ((GooglePlayGames.PlayGamesPlatform)Social.Active).localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("You've successfully logged in");
                        ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(pointsService.CurrentEvent.LeaderBoardId);
                    }
                    else
                    {
                        Debug.Log("Login failed for some reason");
                    }
                });
            }
        }

        public void HideCoach()
        {
            CoachPanel.SetActive(false);
        }

        public void QuitEvent()
        {
            fadeToWhiteAnimator.gameObject.SetActive(true);

            // The quit is handed to the animator's LoadStateOnEnter behaviour instead of being
            // called here, so it runs from the fade animation rather than at once.
            var loadLevelOnTransition = fadeToWhiteAnimator.GetBehaviour<LoadStateOnEnter>();

            loadLevelOnTransition.Action = delegate ()
            {
                LevelManager.Instance().QuitGame();
            };

            fadeToWhiteAnimator.SetTrigger("Fade");
        }
        public void ReplayEvent()
        {
            LevelManager.Instance().ReplayEvent();
        }
        public void LoadNextLevel()
        {
           LevelManager.Instance().LevelLoad();
        }

    }
}

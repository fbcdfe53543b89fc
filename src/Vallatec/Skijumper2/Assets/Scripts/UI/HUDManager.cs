/*
 * Fills the jump's on-screen texts and panels through setters that other code calls as the jump
 * goes on. Only the speed readout keeps time of its own: ShowSpeed shows it and sets
 * speedHideTime, and Update hides it once Time.time reaches that moment. ShowHillRecords builds
 * its lines from GameManager's services and settings.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    /// <summary>
    /// The jump's heads-up display: the jumper's name, the speed at take-off (shown for a while),
    /// the distance, the judges' marks, the total, the hill's records and the wind panel.
    /// </summary>
    public class HUDManager : MonoBehaviour
    {
        public GameObject windPanel;
        public GameObject[] panels;
        public GameObject judgesPanel;
        public Text nameText;
        public Text speedText;
        public Text distanceText;
        public Text totalText;
        public Text recordsText;
        public Text[] judgeTexts;
        /// <summary>
        /// Seconds the speed stays up: with 3, ShowSpeed at Time.time 10 hides it on the first
        /// frame from 13 on, and a new call before then restarts the wait.
        /// </summary>
        public float speedShownTime = 3f;

        private float speedHideTime;

        public bool SpeedShown
        {
            get { return speedText.gameObject.activeSelf; }
        }

        private void Update()
        {
            if (SpeedShown && Time.time >= speedHideTime)
            {
                speedText.gameObject.SetActive(false);
            }
        }

        public void SetName(string name)
        {
            nameText.text = name;
        }

        public void HidePanels()
        {
            foreach (var panel in panels)
            {
                panel.SetActive(false);
            }
        }

        public void ShowPanels()
        {
            foreach (var panel in panels)
            {
                panel.SetActive(true);
            }
        }

        public void SetDistance(string distance)
        {
            distanceText.text = distance;
        }

        public void ShowSpeed(float speed)
        {
            // One decimal in the current culture's number format, so 87.46 shows as "87.5 km/h".
            speedText.text = speed.ToString("0.0") + " km/h";
            speedText.gameObject.SetActive(true);
            speedHideTime = Time.time + speedShownTime;
        }

        public void SetJudgePoints(Judge judge, string points)
        {
            // The judge's int value indexes judgeTexts, so the array needs one Text per judge in
            // that order; a value past its end throws IndexOutOfRangeException.
            judgeTexts[(int)judge].text = points;
        }

        public void SetScores(Round round, double totalPoints, bool isRound2)
        {
            // "F01" keeps one decimal, so 123.46 shows as "123.5".
            totalText.text = totalPoints.ToString("F01");
        }

        public void ShowRoundScores(Round round, bool isFinalRound)
        {
            judgesPanel.SetActive(true);
        }

        /// <summary>
        /// The hill record and the player's previous jump on the hill, as the settings ask.
        /// </summary>
        public void ShowHillRecords(int hillId, int playerId)
        {
            var game = GameManager.Instance();
            var lines = new List<string>();
            var record = game.HillRecordService.GetWorldRecord(hillId);
            if (game.SettingsService.ShowWorldRecord && record != null)
            {
                // The localized text is used as a format string with the distance at two decimals
                // as its argument (143.5 gives "143.50"); the holder's name follows after a space.
                lines.Add(string.Format(LanguageManager.Instance.GetTextValue("HillPreview_WorldRecord"), record.Distance.ToString("0.00")) + " " + record.Name);
            }
            var previous = game.PointsService.GetPreviousPoints(playerId, hillId);
            if (game.SettingsService.ShowPreviousJump && previous != null)
            {
                lines.Add(previous.Distance.ToString("0.00") + " m");
            }
            // With no lines the text is set empty, so a previous hill's records don't stay on
            // screen.
            recordsText.text = string.Join("\n", lines);
        }
    }
}

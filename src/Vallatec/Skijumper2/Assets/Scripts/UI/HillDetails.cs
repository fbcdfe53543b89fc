/*
 * Fills the hill preview texts for the current level: K-point, HS-point, localized hill type,
 * world record and the player's personal best. Start takes the services from GameManager and uses
 * the current event's hills, or every hill when no event is set, then picks the hill at
 * LevelManager's LevelIndex.
 */
using System.Collections.Generic;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class HillDetails : MonoBehaviour
    {
        public Text kpointText;
        public Text hsPointText;
        public Text hillTypeText;
        public Text worldRecordText;
        public Text personalRecordText;
        private List<Hill> hillsList;
        private Hill currentHill;
        
        private IPlayersService playerService;
        private IHillService hillService;
        private IPointsService pointsService;
        private IHillRecordService hillRecordService;
        // Use this for initialization
        void Start()
        {
            playerService = GameManager.Instance().PlayerService;
            hillService = GameManager.Instance().HillService;
            pointsService = GameManager.Instance().PointsService;
            hillRecordService = GameManager.Instance().HillRecordService;

            // With no current event the full list from the hill service is used, as the log
            // message marks for debugging.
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
            Debug.Log("Initialize hill data");
            // LevelIndex is a zero-based index into this list; an index outside it throws before
            // the null check below.
            currentHill = hillsList[LevelManager.Instance().LevelIndex];

            if (currentHill != null)
            {
                kpointText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HillPreview_KPoint"), currentHill.KPoint);
                hsPointText.text =string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HillPreview_HSPoint"), currentHill.HSPoint);
                // The hill type text comes from a key built from the enum name, for example
                // HillType_Normal.
                hillTypeText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HillPreview_HillType"), SmartLocalization.LanguageManager.Instance.GetTextValue("HillType_" + currentHill.HillType));

                var wr = hillRecordService.GetWorldRecord(currentHill.Id);
                // A hill with no world record shows 0.00; distances use two decimals.
                worldRecordText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HillPreview_WorldRecord"), wr != null ? wr.Distance.ToString("0.00") : "0.00");
                // The personal best is looked up by hill id and current player id and is also
                // shown with two decimals.
                personalRecordText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HillPreview_PersonalBest"), hillRecordService.GetPersonalBest(currentHill.Id, playerService.CurrentPlayer.Id).ToString("0.00"));
            }
            else
            {
                Debug.LogWarning("Current hill null");
            }
        }
    }
}

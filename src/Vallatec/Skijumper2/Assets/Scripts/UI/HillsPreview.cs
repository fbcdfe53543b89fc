/*
 * Fills a hill preview screen from the hill at LevelManager's level index, taken from the current
 * event's hills or, when no event is set, from every hill HillService returns. Each label is a
 * localized format string with the hill's value put into its first placeholder. Escape quits
 * through LevelManager, and the leaderboard button hands off to HillService.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class HillsPreview : MonoBehaviour
    {
        private List<Hill> hillsList;
        private Hill current;
        public Text titleText;
        public Text kpointText;
        public Text hsPointText;
        public Text hillTypeText;
        public Text worldRecordText;
        public Text personalRecordText;

        private void Start()
        {
            if (GameManager.Instance().PointsService.CurrentEvent == null)
            {
                Debug.Log("All hills to debugging");
                hillsList = GameManager.Instance().HillService.GetHills();
            }
            else
            {
                hillsList = GameManager.Instance().PointsService.CurrentEvent.Hills;
            }
            // LevelIndex must be a valid index into whichever list was chosen, or this lookup
            // throws.
            current = hillsList[LevelManager.Instance().LevelIndex];
            titleText.text = current.Name;
            kpointText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HillPreview_KPoint"), current.KPoint);
            hsPointText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HillPreview_HSPoint"), current.HSPoint);
            // The hill type is localized too, by the key "HillType_" followed by the type's text.
            hillTypeText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HillPreview_HillType"), SmartLocalization.LanguageManager.Instance.GetTextValue("HillType_" + current.HillType));
            var hillRecord = GameManager.Instance().HillRecordService.GetWorldRecord(current.Id);
            // A hill without a world record shows "0.00"; otherwise the distance is rounded to two
            // decimals, e.g. 98.456 becomes "98.46".
            worldRecordText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HillPreview_WorldRecord"), hillRecord != null ? hillRecord.Distance.ToString("0.00") : "0.00");
            personalRecordText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("HillPreview_PersonalBest"), GameManager.Instance().HillRecordService.GetPersonalBest(current.Id, GameManager.Instance().PlayerService.CurrentPlayer.Id).ToString("0.00"));
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                LevelManager.Instance().QuitGame();
            }
        }

        public void ShowLeaderboard()
        {
            GameManager.Instance().HillService.ShowLeaderboard();
        }
    }
}

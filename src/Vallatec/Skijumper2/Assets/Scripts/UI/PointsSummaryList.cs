/*
 * Builds a ten-column points table. Each unlocked hill gets a header row. Each player then gets
 * one row per round with judge scores, distance and points, plus a hill total row after that
 * player's last round. One overall total row per player comes last. Start fetches the services,
 * defines the columns and calls Initialize, then fills table.data through the Create methods
 * before StartRenderEngine.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;

using SLS.Widgets.Table;

using SmartLocalization;

using System;
using System.Collections.Generic;

using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.UI {
    [RequireComponent(typeof(Table))]
    public class PointsSummaryList : MonoBehaviour {
        private IPlayersService playerService;
        private IHillService hillService;
        private IPointsService pointsService;
        private Table table;

        public Color HillHighlightColor;

        private void Start() {
            playerService = GameManager.Instance().PlayerService;
            hillService = GameManager.Instance().HillService;
            pointsService = GameManager.Instance().PointsService;

            // A missing service is only logged. Execution goes on, and the first use of the null
            // service throws.
            if (playerService == null || hillService == null || pointsService == null) {
                Debug.LogError("Unable to initialize services");
            }

            table = GetComponentInChildren<Table>();
            table.ResetTable();

            // The two blank headings sit over the player name and round cells. Every row added
            // below fills exactly ten cells to match these columns.
            table.AddTextColumn(string.Empty);
            table.AddTextColumn(string.Empty);
            table.AddTextColumn(Judge.A.ToString());
            table.AddTextColumn(Judge.B.ToString());
            table.AddTextColumn(Judge.C.ToString());
            table.AddTextColumn(Judge.D.ToString());
            table.AddTextColumn(Judge.E.ToString());
            table.AddTextColumn(LanguageManager.Instance.GetTextValue("Points_Distance"));
            table.AddTextColumn(LanguageManager.Instance.GetTextValue("Points_DistancePoints"));
            table.AddTextColumn(LanguageManager.Instance.GetTextValue("Points_StylePoints"));

            table.Initialize(null, false);

            CreatePointsSummary();
            CreateTotalPoints();

            table.StartRenderEngine();
        }


        /// <summary>
        /// Hills form the outer loop and players the inner one, so rows group by hill. For hills
        /// H1, H2 and players P1, P2 the order is: H1 header, P1 rounds, P1 total, P2 rounds, P2
        /// total, then the same for H2.
        /// </summary>
        private void CreatePointsSummary() {
            Debug.Log("Create Points Summary");
            Hill prevHill = null;

            if (pointsService.JumpPoints.Count > 0) {
                for (int k = 0; k < hillService.GetUnlockedHills().Count; k++) {
                    for (int j = 0; j < playerService.GetPlayers().Count; j++) {
                        var pair = new KeyValuePair<int, int>(playerService.GetPlayers()[j].Id, hillService.GetUnlockedHills()[k].Id);
                        // Player and hill combinations with no recorded jumps add no rows.
                        if (!pointsService.JumpPoints.ContainsKey(pair)) continue;
                        try {
                            for (int i = 0; i < pointsService.JumpPoints[pair].Count; i++) {
                                // A header is added only when this jump's hill differs from the
                                // previous jump row's hill, so consecutive players on one hill
                                // share a header.
                                if (prevHill == null || prevHill != pointsService.JumpPoints[pair][i].Hill) {
                                    CreateHillPointsEntry(pointsService.JumpPoints[pair][i].Hill.Name);
                                    prevHill = pointsService.JumpPoints[pair][i].Hill;
                                }

                                CreateRoundPointsEntry(pair.Key, pointsService.JumpPoints[pair][i]);
                                // The hill total follows the player's last round on the hill.
                                if (i == pointsService.JumpPoints[pair].Count - 1) {
                                    AddSummaryRowForHill(i, j, pair);
                                }
                            }
                        } catch (Exception ex) {
                            // A failure here is rethrown with the pair, the player and hill counts
                            // and a dump of all recorded keys. The original exception is kept as
                            // the inner exception.
                            throw new Exception("Pair: " + pair.Key + " " + pair.Value + ". PlayerCount: " + playerService.GetPlayers().Count + ". Unlocked hills count: " + hillService.GetUnlockedHills().Count + ". " + GetPointsServiceDetails(), ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one entry per recorded (player id, hill id) key, each printed as [key, value] by
        /// KeyValuePair.
        /// </summary>
        private string GetPointsServiceDetails() {
            string details = string.Empty;
            foreach(KeyValuePair<KeyValuePair<int, int>, List<JumpPoints>> jp in pointsService.JumpPoints) {
                details += "Pair: " + jp.Key + " " + jp.Value;
            }

            return details;
        }


        /// <summary>
        /// The row id joins hill id, a space, the round and the player id, with no separator
        /// between the last two.
        /// </summary>
        private void CreateRoundPointsEntry(int key, JumpPoints jumpPoints) {
            Datum datum = Datum.Body(jumpPoints.Hill.Id + " " + jumpPoints.Round + key);
            string roundText = string.Empty;

            // Any round other than the three listed leaves the round cell empty.
            switch (jumpPoints.Round) {
                case Round.Round1:
                    roundText = LanguageManager.Instance.GetTextValue("Points_1stRound");
                    break;
                case Round.Round2:
                    roundText = LanguageManager.Instance.GetTextValue("Points_2ndRound");
                    break;
                case Round.Round3:
                    roundText = LanguageManager.Instance.GetTextValue("Points_3rdRound");
                    break;
            }

            // Only the first-round row names the player; later rounds of the same player leave
            // that cell blank.
            if (jumpPoints.Round == Round.Round1) {
                datum.Elements.CreateElement(playerService.GetPlayer(key).Name);
            } else {
                datum.Elements.CreateElement(string.Empty);
            }
            
            datum.Elements.CreateElement(roundText);
            datum.Elements.CreateElement(jumpPoints.StylePoints[Judge.A].ToString());
            datum.Elements.CreateElement(jumpPoints.StylePoints[Judge.B].ToString());
            datum.Elements.CreateElement(jumpPoints.StylePoints[Judge.C].ToString());
            datum.Elements.CreateElement(jumpPoints.StylePoints[Judge.D].ToString());
            datum.Elements.CreateElement(jumpPoints.StylePoints[Judge.E].ToString());
            // Distance and points print with two decimals, e.g. 123.5 becomes "123.50m".
            datum.Elements.CreateElement(jumpPoints.Distance.ToString("0.00") + "m");
            datum.Elements.CreateElement(jumpPoints.DistancePoints.ToString("0.00"));
            datum.Elements.CreateElement(jumpPoints.TotalStylePoints.ToString("0.00"));

            table.data.Add(datum);
        }


        /// <summary>
        /// Adds nothing when no totals exist. Rows follow GetPlayers order with ids Total_0,
        /// Total_1 and so on. The cells are the name, seven blanks, the label and the value, so the
        /// value lands in the last column.
        /// </summary>
        private void CreateTotalPoints() {
            if (pointsService.TotalPoints.Count > 0) {
                int k = 0;
                foreach (Player player in playerService.GetPlayers()) {
                    Datum datum = Datum.Body("Total_" + k);
                    datum.Elements.CreateElement(player.Name);
                    datum.Elements.AddRangeElements(string.Empty, 7);
                    datum.Elements.CreateElement(LanguageManager.Instance.GetTextValue("Points_Total"));
                    // k mirrors the foreach position, so this looks up the same player again, and
                    // the total is read by that player's id.
                    datum.Elements.CreateElement(pointsService.TotalPoints[playerService.GetPlayers()[k].Id].ToString("0.00"));

                    table.data.Add(datum);

                    k++;
                }
            }
        }


        /// <summary>
        /// Repeats the column headings as a body row, with the hill name in the first heading's
        /// place. The hill name also serves as the row id.
        /// </summary>
        private void CreateHillPointsEntry(string name) {
            Datum datum = Datum.Body(name + "");
            datum.Elements.CreateElement(name);
            datum.Elements.CreateElement(string.Empty);
            datum.Elements.CreateElement(Judge.A.ToString());
            datum.Elements.CreateElement(Judge.B.ToString());
            datum.Elements.CreateElement(Judge.C.ToString());
            datum.Elements.CreateElement(Judge.D.ToString());
            datum.Elements.CreateElement(Judge.E.ToString());
            datum.Elements.CreateElement(LanguageManager.Instance.GetTextValue("Points_Distance"));
            datum.Elements.CreateElement(LanguageManager.Instance.GetTextValue("Points_DistancePoints"));
            datum.Elements.CreateElement(LanguageManager.Instance.GetTextValue("Points_StylePoints"));

            table.data.Add(datum);
        }


        /// <summary>
        /// jumpIndex indexes the jump in the pair's list; the key is rebuilt from that jump's hill.
        /// Label, eight blanks and value make ten cells.
        /// </summary>
        private void AddSummaryRowForHill(int jumpIndex, int playerIndex, KeyValuePair<int, int> pair) {
            // The player id comes from playerIndex and the hill id from the jump. For example,
            // player 7 on hill 3 gives row id Summary_7_3 and reads HillTotalPoints for that key.
            var key = new KeyValuePair<int, int>(playerService.GetPlayers()[playerIndex].Id, pointsService.JumpPoints[pair][jumpIndex].Hill.Id);
            Datum datum = Datum.Body("Summary_" + key.Key + "_" + key.Value);
            datum.Elements.CreateElement(LanguageManager.Instance.GetTextValue("Points_Total"));
            // The value ends up in the same last column as the overall totals' value.
            datum.Elements.AddRangeElements(string.Empty, 8);
            datum.Elements.CreateElement(pointsService.HillTotalPoints[key].ToString("0.00"));

            table.data.Add(datum);
        }
    }
}

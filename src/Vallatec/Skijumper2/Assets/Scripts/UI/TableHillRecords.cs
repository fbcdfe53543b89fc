/*
 * Shows hill records in a five-column, sortable table, taken from one of three sources chosen by
 * HillRecordType: the current player's personal records, all local records, or stored world
 * records. Start builds the columns, registers the listeners, fills the table through an initial
 * OnHeaderClick on the hill column, then starts the render engine. PopulateList copies the chosen
 * source into WorldRecord objects, so one comparer and one row builder serve all three sources.
 * Every header click rebuilds the rows in the new order.
 */
using UnityEngine;
using SLS.Widgets.Table;
using System;
using System.Collections.Generic;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{

    [RequireComponent(typeof(Table))]
    public class TableHillRecords : MonoBehaviour
    {

        /// <summary>
        /// Chooses the record source in PopulateList; a value matching none of the three branches
        /// leaves the table empty.
        /// </summary>
        public HillRecordType HillRecordType;

        IHillRecordService hillRecordService;
        IPlayersService playerService;
        IHillService hillService;

        private Table table;

        // Use this for initialization
        void Start()
        {
            Debug.Log("HillRecordScrollList Start (" + HillRecordType.ToString() + ")");

            hillRecordService = GameManager.Instance().HillRecordService;
            playerService = GameManager.Instance().PlayerService;
            hillService = GameManager.Instance().HillService;

            // Get Table instance 
            table = GetComponentInChildren<Table>();

            // Always reset table in order to delete previously existed columns, data
            // Note: after starting render engine reset is impossible
            table.ResetTable();

            // Column order fixes the indexes the comparer in PopulateList uses: 0 hill, 1 date, 2
            // player, 3 distance, 4 speed.
            table.AddTextColumn(SmartLocalization.LanguageManager.Instance.GetTextValue("HillRecords_Hill"), HorizontalAlignment.RIGHT);
            table.AddTextColumn(SmartLocalization.LanguageManager.Instance.GetTextValue("HillRecords_Date"), HorizontalAlignment.RIGHT);
            table.AddTextColumn(SmartLocalization.LanguageManager.Instance.GetTextValue("HillRecords_Player"), HorizontalAlignment.RIGHT);
            table.AddTextColumn(SmartLocalization.LanguageManager.Instance.GetTextValue("HillRecords_Distance"), HorizontalAlignment.RIGHT);
            table.AddTextColumn(SmartLocalization.LanguageManager.Instance.GetTextValue("HillRecords_Speed"), HorizontalAlignment.RIGHT);

            table.Initialize();
            
            table.onHeaderClick.AddListener(OnHeaderClick);
            table.onDatumSelected.AddListener(onTableSelected);

            // Sorting once by the hill column fills the rows before rendering starts. Unless that
            // column already reports Desending, this first sort is descending by hill name.
            OnHeaderClick(table.Columns[0]);

            table.StartRenderEngine();
        }

        private void OnHeaderClick(Column column)
        {          
            // Clicks here are always honoured. The clicked column toggles: Desending becomes
            // Ascending and any other order becomes Desending; the other columns lose their header
            // icon.
            bool ascending = false;

            for (int i = 0; i < table.Columns.Count; i++)
            {
                if (column == table.Columns[i])
                {
                    if (column.SortOrder == ColumnSortOrder.Desending)
                    {
                        ascending = true;
                        column.SortOrder = ColumnSortOrder.Ascending;
                    }
                    else
                    {
                        ascending = false;
                        column.SortOrder = ColumnSortOrder.Desending;
                    }
                }
                else
                {
                    table.Columns[i].HeaderIcon = null;
                }
            }

            PopulateList(column, ascending);
        }

        void onTableSelected(Datum datum, Column c, RectTransform rt)
        {
            // Only logs the uid, which here is the row's display position.
            print("You Clicked: " + datum.Uid);
        }

        void PopulateList(Column sortColumn, bool ascending )
        {
            table.data.Clear();

            int index = 1;

            List<WorldRecord> records = new List<WorldRecord>();

            // Personal records need a current player; without one the list stays empty and the
            // table shows no rows.
            if (HillRecordType == HillRecordType.Personal)
            {
                if (playerService.CurrentPlayer != null)
                {
                    Debug.Log("Personal PlayerID: " + playerService.CurrentPlayer.Id);
                    var pwrs = hillRecordService.GetPersonalHillRecords(playerService.CurrentPlayer.Id);

                    foreach (var pwr in pwrs)
                    {
                        // Player names are looked up by id so that every source carries a display
                        // name in Name, which the comparer and the player column use.
                        records.Add(new WorldRecord()
                        {
                            HillId = pwr.HillId,
                            Created = pwr.Created,
                            Name = playerService.GetPlayer(pwr.PlayerId).Name,
                            Distance = pwr.Distance,
                            Speed = pwr.Speed
                        });
                    }
                }
            }
            else if (HillRecordType == HillRecordType.Local)
            {
                var hrs = hillRecordService.GetHillRecords();
                foreach (var hr in hrs)
                {
                    records.Add(new WorldRecord()
                    {
                        HillId = hr.HillId,
                        Created = hr.Created,
                        Name = playerService.GetPlayer(hr.PlayerId).Name,
                        Distance = hr.Distance,
                        Speed = hr.Speed
                    });
                }
            }
            else if (HillRecordType == HillRecordType.WorldRecord)
            {
                // World records already carry the record holder's name, so no lookup is needed.
                var hwrs = hillRecordService.GetWorldRecords();
                foreach (var hwr in hwrs)
                {
                    records.Add(new WorldRecord()
                    {
                        HillId = hwr.HillId,
                        Created = hwr.Created,
                        Name = hwr.Name,
                        Distance = hwr.Distance,
                        Speed = hwr.Speed
                    });
                }
            }

            if (sortColumn != null)
            {
                // Swapping the arguments gives descending order. Hill names come from the hill
                // service because records keep only the hill id; an unknown index falls back to
                // player name.
                records.Sort(delegate (WorldRecord f1, WorldRecord f2) {
                    if (sortColumn.Index == 0)
                    {
                        if (ascending)
                        {
                            return hillService.GetHillName(f1.HillId).CompareTo(hillService.GetHillName(f2.HillId));
                        }
                        else
                        {
                            return hillService.GetHillName(f2.HillId).CompareTo(hillService.GetHillName(f1.HillId));
                        }
                    }
                    else if (sortColumn.Index == 1)
                    {
                        if (ascending)
                        {
                            return f1.Created.CompareTo(f2.Created);
                        }
                        else
                        {
                            return f2.Created.CompareTo(f1.Created);
                        }
                    }
                    else if (sortColumn.Index == 2)
                    {
                        if (ascending)
                        {
                            return f1.Name.CompareTo(f2.Name);
                        }
                        else
                        {
                            return f2.Name.CompareTo(f1.Name);
                        }
                    }
                    else if (sortColumn.Index == 3)
                    {
                        if (ascending)
                        {
                            return f1.Distance.CompareTo(f2.Distance);
                        }
                        else
                        {
                            return f2.Distance.CompareTo(f1.Distance);
                        }
                    }
                    else if (sortColumn.Index == 4)
                    {
                        if (ascending)
                        {
                            return f1.Speed.CompareTo(f2.Speed);
                        }
                        else
                        {
                            return f2.Speed.CompareTo(f1.Speed);
                        }
                    }
                    else
                    {
                        return f1.Name.CompareTo(f2.Name);
                    }
                });
            }

            foreach (var record in records)
            {
                // The uid is the running position after sorting, starting at 1, so it changes
                // whenever the order does.
                Datum datum = Datum.Body(index.ToString());
                datum.Elements.CreateElement(hillService.GetHillName(record.HillId));
                datum.Elements.CreateElement(record.Created.ToShortDateString());
                datum.Elements.CreateElement(record.Name);
                datum.Elements.CreateElement(record.Distance.ToString("0.00") + "m ");
                // Distance uses two decimals and speed one, e.g. 95.46 km/h appears as "95.5km/h".
                datum.Elements.CreateElement(record.Speed.ToString("0.0") + "km/h");
                index++;
                table.data.Add(datum);
            }           
        }
    }
}

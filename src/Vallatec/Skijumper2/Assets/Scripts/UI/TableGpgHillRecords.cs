/*
 * Lists one world record per hill in a four-column table and, when the player is signed in to
 * Google Play Games, refreshes each hill's record from that hill's leaderboard. Every activation
 * calls InitializeTable, which builds the columns and shows the stored records. If the static
 * worldrecordsLoaded flag is not yet set, it also queues all hills for StartLoadingHillRecords.
 * That coroutine starts leaderboard requests one at a time, gated by the completed flag that
 * LeaderboardDataCallback resets, and each valid result is saved through the hill record service
 * and added to or updated in the table. Header sorting is enabled only after every hill has
 * reported, and the static fields carry that state to later instances.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using SLS.Widgets.Table;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Table))]
    class TableGpgHillRecords : MonoBehaviour
    {
        private Table table;

        IHillRecordService hillRecordService;
        IHillService hillService;

        /// <summary>
        /// Gates OnHeaderClick; copied from worldrecordsLoaded when the table loads and set to true
        /// when a fetch finishes.
        /// </summary>
        private bool allowSorting;
        /// <summary>
        /// Static, so it outlives this instance: once one fetch completes, later tables skip the
        /// online fetch and allow sorting at once.
        /// </summary>
        private static bool worldrecordsLoaded = false;

        /// <summary>
        /// Counts valid leaderboard results in the current fetch; it is reset when a fetch starts
        /// and compared with the number of hills.
        /// </summary>
        private static int worldrecordsLoadedCount = 0;

        Queue<Hill> queue = new Queue<Hill>();

        /// <summary>
        /// True while no leaderboard request is outstanding; the coroutine clears it before
        /// dequeuing a hill, and the callback's finally block sets it back.
        /// </summary>
        private bool completed = true;

        void Start()
        {
            // OnEnable has already initialized the table on the first activation.
            if (table == null)
            {
                InitializeTable();
            }
        }

        void InitializeTable()
        {
            hillRecordService = GameManager.Instance().HillRecordService;
            hillService = GameManager.Instance().HillService;

            Debug.Log("Initialize table");
            // Get Table instance 
            table = GetComponentInChildren<Table>();
            // Always reset table in order to delete previously existed columns, data
            // Note: after starting render engine reset is impossible
            table.ResetTable();
            // Column order fixes the indexes the comparer in PopulateList uses: 0 hill, 1 player,
            // 2 distance, 3 date.
            table.AddTextColumn(SmartLocalization.LanguageManager.Instance.GetTextValue("HillRecords_Hill"));
            table.AddTextColumn(SmartLocalization.LanguageManager.Instance.GetTextValue("HillRecords_Player"));
            table.AddTextColumn(SmartLocalization.LanguageManager.Instance.GetTextValue("HillRecords_Distance"));
            table.AddTextColumn(SmartLocalization.LanguageManager.Instance.GetTextValue("HillRecords_Date"));

            table.Initialize();

            // Selecting a row opens that hill's leaderboard; clicking a header re-sorts only when
            // sorting is allowed.
            table.onDatumSelected.AddListener(OnTableSelected);
            table.onHeaderClick.AddListener(OnHeaderClick);
            LoadOnlineRecords();
        }

        /// <summary>
        /// Runs on every activation, the first one included, before Start.
        /// </summary>
        void OnEnable()
        {
            InitializeTable();
        }

        private void OnHeaderClick(Column column)
        {
            // Clicks that come before all online records are in are ignored, and so is a null
            // column.
            if (allowSorting && column != null)
            {
                table.data.Clear();
                bool ascending = false;

                for (int i = 0; i < table.Columns.Count; i++)
                {
                    if (column == table.Columns[i])
                    {
                        // The clicked column toggles: Desending becomes Ascending and any other
                        // order becomes Desending, so the first click sorts descending unless the
                        // column already reports Desending. The other columns lose their header
                        // icon.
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
        }

        private void OnTableSelected(Datum datum, Column c, RectTransform rt)
        {
            // Only rows that carry a Hill as raw object open a leaderboard; every row built in
            // this class attaches one.
            var hill = datum.RawObject as Hill;
            if (hill != null)
            {
                GameManager.Instance().HillService.ShowLeaderboard(hill);
            }
        }

        void PopulateList(Column sortColumn, bool ascending)
        {
            // Initialize world records
            table.data.Clear();

            // The list is read again on each sort, so records saved by the online fetch are
            // included.
            var hwrs = hillRecordService.GetWorldRecords();

            if (sortColumn != null)
            {
                hwrs.Sort(delegate (WorldRecord f1, WorldRecord f2) {
                    // Compares by the clicked column's index, and swapping the arguments gives
                    // descending order. Hill names come from the hill service because records
                    // store only the hill id; an unknown index falls back to player name.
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
                            return f1.Name.CompareTo(f2.Name);
                        }
                        else
                        {
                            return f2.Name.CompareTo(f1.Name);
                        }
                    }
                    else if (sortColumn.Index == 2)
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
                    else if (sortColumn.Index == 3)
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
                    else
                    {
                        return f1.Name.CompareTo(f2.Name);
                    }
                });
            }

            InitializeWorldRecords(hwrs);
        }

        private void InitializeWorldRecords(List<WorldRecord> worldRecords)
        {
            foreach (var worldRecord in worldRecords)
            {
                // The hill id becomes the row uid, and the Hill is attached as raw object for
                // OnTableSelected.
                Hill h = hillService.GetHill(worldRecord.HillId);
                Datum datum = Datum.Body(h.Id.ToString(), h);
                datum.Elements.CreateElement(h.Name);
                datum.Elements.CreateElement(worldRecord.Name);
                // Distance is shown with two decimals and a metre suffix, e.g. 132.5 as "132.50m
                // ".
                datum.Elements.CreateElement(worldRecord.Distance.ToString("0.00") + "m ");
                datum.Elements.CreateElement(worldRecord.Created.ToShortDateString());
                table.data.Add(datum);
            }
        }

        void LoadOnlineRecords()
        {
            Debug.Log("loading world records locally");
            // Stored records are shown and rendering starts first, so the table is usable before
            // any online result arrives.
            InitializeWorldRecords(hillRecordService.GetWorldRecords());

            table.StartRenderEngine();

            // Once every online record is stored locally, this instance sorts without a fetch.
            allowSorting = worldrecordsLoaded;
            if (GameManager.Instance().Authenticated && !worldrecordsLoaded)
            {
                Debug.Log("Loading GPG world records");
                // The count restarts so that only results of this fetch count toward completion.
                worldrecordsLoadedCount = 0;

                queue = new Queue<Hill>(GameManager.Instance().HillService.GetHills());

                StartCoroutine(StartLoadingHillRecords());
            }
        }

        IEnumerator StartLoadingHillRecords()
        {
            Debug.Log("Start loading hill records");
            // Polls once per frame. A hill is dequeued only while completed is true, and completed
            // is cleared first, so at most one leaderboard request is outstanding.
            while (queue.Count > 0)
            {
                if (completed)
                {
                    completed = false;
                    var hill = queue.Dequeue();
                    if (!string.IsNullOrEmpty(hill.LeaderBoardId))
                    {
                        LoadGPGWorldRecord(hill);
                    }
                }
                yield return null;
            }
            yield return 0;
        }


        void LoadGPGWorldRecord(Hill hill)
        {
            // Requests only the single top all-time public score of the hill's leaderboard, which
            // is taken as that hill's world record.
            Debug.Log("Loading world record for " + hill.Name);
            ((GooglePlayGames.PlayGamesPlatform)Social.Active).LoadScores(
                hill.LeaderBoardId,
                GooglePlayGames.BasicApi.LeaderboardStart.TopScores,
                1,
                GooglePlayGames.BasicApi.LeaderboardCollection.Public,
                GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime,
                LeaderboardDataCallback);
        }

        void LeaderboardDataCallback(GooglePlayGames.BasicApi.LeaderboardScoreData data)
        {
            try
            {
                Debug.Log("Leaderboard callback " + data.ToString());
                // Invalid data is only logged and not counted, so this fetch cannot reach
                // completion.
                if (data.Valid)
                {
                    Social.LoadUsers(new string[] { data.PlayerScore.userID }, (users) =>
                    {
                        // The hill is found by the leaderboard id in the response; Single needs
                        // exactly one hill with that id.
                        Hill hill = hillService.GetHills().Where((c) => { return c.LeaderBoardId == data.Id; }).Single();

                        // Leaderboard scores are integers scaled by GPGMultiplyer; dividing as a
                        // double restores the fractional distance.
                        double distance = (double)data.PlayerScore.value / GameConstants.GPGMultiplyer;
                        // An empty name is used when the user lookup returns no users.
                        var name = users.Length > 0 ? users[0].userName : string.Empty;

                        Debug.Log("Saving world record locally");
                        GameManager.Instance().HillRecordService.SaveWorldRecord(hill.Id, distance, name, data.PlayerScore.date, 0, Vector3.zero);

                        // Built with the hill id as uid and the Hill as raw object, like the rows
                        // from InitializeWorldRecords, so a hill already listed from stored data
                        // can be found with Contains and updated in place.
                        Datum datum = Datum.Body(hill.Id.ToString(), hill);
                        datum.Elements.CreateElement(hill.Name);
                        datum.Elements.CreateElement(name);
                        datum.Elements.CreateElement(distance.ToString("0.00") + "m ");
                        datum.Elements.CreateElement(data.PlayerScore.date.ToShortDateString());

                        if (table.data.Contains(datum))
                        {
                            Debug.Log("Updating hill record data " + hill.Name);
                            table.data.Update(datum);
                        }
                        else
                        {
                            table.data.Add(datum);
                        }

                        worldrecordsLoadedCount++;
                        // Only valid callbacks of the current fetch are counted, so if any hill fails
                        // or is skipped, worldrecordsLoaded and allowSorting stay false.
                        if (worldrecordsLoadedCount == hillService.GetHills().Count)
                        {
                            worldrecordsLoaded = true;
                            allowSorting = true;
                        }
                    });
                }
                else
                {
                    Debug.Log("Loading hill records failed for some reason. " + data.Status);
                }
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }
            finally
            {
                // Runs after success, failure or an exception, so the coroutine can start the next
                // request.
                completed = true;
            }
        }
    }
}

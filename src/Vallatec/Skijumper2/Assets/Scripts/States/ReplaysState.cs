/*
 * Lists the replay files that the replay service reports in a three-column table, and lets the
 * user sort them, pick one, play it or delete it. Enter caches the service and builds the table,
 * and a language change rebuilds it so the headers are translated again. Each header click flips
 * that column's sort order and refills the rows from the service's file list. Selecting a row
 * stores the file and its row uid. Play and Delete act on that stored selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using SLS.Widgets.Table;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    /// <summary>
    /// The table is found with GetComponentInChildren, so the Table must sit on this object or one
    /// of its children.
    /// </summary>
    [RequireComponent(typeof(Table))]
    public class ReplaysState : AbstractState, IBackToMainMenu
    {
        public Canvas canvas;
        public Button playButton;
        public Button deleteButton;
        public ModalPanel modalPanel;

        [Header("Animator")] public Animator fadeToWhiteAnimator;

        private IReplayService<Rigidbody2D> replayService;
        private Table table;
        /// <summary>
        /// Uid of the selected file's row in the current sort order. PopulateList updates it and
        /// DeleteReplay uses it to remove that row.
        /// </summary>
        private string fileUid;

        public override void SubscribeEvents()
        {
            EventManager.Instance.AddListener<LanguageChangedEvent>(OnLanguageChanged);
        }

        public override void UnsubscribeEvents()
        {
            EventManager.Instance.RemoveListener<LanguageChangedEvent>(OnLanguageChanged);
        }

        /// <summary>
        /// Hides both action buttons and rebuilds the columns from scratch. The header labels are
        /// read from LanguageManager here, so this method also serves as the language refresh.
        /// </summary>
        public void InitializeTable()
        {
            Debug.Log("Replays list start");
            playButton.gameObject.SetActive(false);
            deleteButton.gameObject.SetActive(false);

            table = GetComponentInChildren<Table>();
            table.ResetTable();

            ColumnBuilder fileNameColumn = table.AddTextColumn(LanguageManager.Instance.GetTextValue("Replay_File"));
            ColumnBuilder fileCrreatedColumn =
                table.AddTextColumn(LanguageManager.Instance.GetTextValue("Replay_FileCreated"));

            ColumnBuilder fileSizeColumn =
                table.AddTextColumn(LanguageManager.Instance.GetTextValue("Replay_FileSize"));

            table.Initialize();

            table.onHeaderClick.AddListener(OnHeaderClick);
            table.onDatumSelected.AddListener(onTableSelected);

            // Fills the table for the first time by toggling column 0, the file name, exactly as a
            // header click would. This happens before the render engine starts.
            OnHeaderClick(table.Columns[0]);

            table.StartRenderEngine();
        }


        private void OnLanguageChanged(LanguageChangedEvent e)
        {
            InitializeTable();
        }

        /// <summary>
        /// The service is fetched on each entry, before the table is built, because PopulateList
        /// reads its file list.
        /// </summary>
        public override void Enter(AbstractState from)
        {
            canvas.gameObject.SetActive(true);
            fadeToWhiteAnimator.gameObject.SetActive(false);
            replayService = GameManager.Instance().ReplayService;
            InitializeTable();
        }

        /// <summary>
        /// Only the canvas is hidden. The table rows and the selection stay as they are until the
        /// next Enter rebuilds them.
        /// </summary>
        public override void Exit(AbstractState to)
        {
            canvas.gameObject.SetActive(false);
        }

        public override string GetName()
        {
            return "Replays";
        }

        public override void Tick()
        {
            // Escape behaves like the menu button and returns to MainMenu.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Menu();
            }
        }

        public FileInfo SelectedFile { get; set; }


        public void Menu()
        {
            Manager.SwitchState("MainMenu");
        }

        /// <summary>
        /// Any order other than Desending becomes Desending, so a column's first click sorts
        /// descending and a second click sorts ascending. The other columns only lose their header
        /// icon, and their stored sort orders are kept.
        /// </summary>
        private void OnHeaderClick(Column column)
        {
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

        /// <summary>
        /// A row whose raw object is not a FileInfo gives a null selection, and the play and delete
        /// buttons are hidden for it.
        /// </summary>
        private void onTableSelected(Datum datum, Column c, RectTransform rt)
        {
            SelectedFile = datum.RawObject as FileInfo;
            fileUid = datum.Uid;
            if (SelectedFile != null)
            {
                playButton.gameObject.SetActive(true);
                deleteButton.gameObject.SetActive(true);
            }
            else
            {
                playButton.gameObject.SetActive(false);
                deleteButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Clears the rows and rebuilds them from the service's list, which List.Sort reorders in
        /// place. An index outside 0 to 2 falls back to ascending name order. Example: sizes 300,
        /// 1200 and 50 sorted by column 2 ascending give the order 50, 300, 1200, with uids "1",
        /// "2" and "3".
        /// </summary>
        private void PopulateList(Column sortColumn, bool ascending)
        {
            table.data.Clear();
            int counter = 1;
            List<FileInfo> list = replayService.ReplayFiles;
            if (sortColumn != null)
            {
                // Sort by column index and ascending or descending
                list.Sort((f1, f2) =>
                {
                    if (sortColumn.Index == 0)
                    {
                        if (ascending)
                        {
                            // The name comparison uses string.CompareTo, which is
                            // culture-sensitive rather than ordinal.
                            return f1.Name.CompareTo(f2.Name);
                        }
                        else
                        {
                            return f2.Name.CompareTo(f1.Name);
                        }
                    }
                    else if (sortColumn.Index == 1)
                    {
                        if (ascending)
                        {
                            return f1.CreationTime.CompareTo(f2.CreationTime);
                        }
                        else
                        {
                            return f2.CreationTime.CompareTo(f1.CreationTime);
                        }
                    }
                    else if (sortColumn.Index == 2)
                    {
                        if (ascending)
                        {
                            return f1.Length.CompareTo(f2.Length);
                        }
                        else
                        {
                            return f2.Length.CompareTo(f1.Length);
                        }
                    }

                    return f1.Name.CompareTo(f2.Name);
                });
            }

            foreach (var file in list)
            {
                // Uids are row positions starting at 1 in the sorted order. They change on every
                // re-sort, so fileUid moves with the selected file to its new row.
                Datum datum = Datum.Body(counter.ToString(), file);
                // Files are matched by full path, because the FileInfo objects may differ after
                // the list is re-read.
                if (SelectedFile != null && file.FullName == SelectedFile.FullName)
                {
                    fileUid = datum.Uid;
                }

                datum.Elements.CreateElement(file.Name);
                // Only the short date is shown, but the sort in column 1 compares the full
                // CreationTime.
                datum.Elements.CreateElement(file.CreationTime.ToShortDateString());
                datum.Elements.CreateElement(FileHelper.BytesToString(file.Length));

                counter++;

                table.data.Add(datum);
            }
        }

        /// <summary>
        /// The switch to ReplayPlayer does not happen here. It is handed to the LoadStateOnEnter
        /// behaviour on the fade animator, and the "Fade" trigger starts the animation that runs
        /// it.
        /// </summary>
        public void PlayReplay()
        {
            if (SelectedFile != null)
            {
                fadeToWhiteAnimator.gameObject.SetActive(true);
                LoadStateOnEnter lse = fadeToWhiteAnimator.GetBehaviour<LoadStateOnEnter>();
                lse.Action = () => { GameManager.Instance().SwitchState("ReplayPlayer"); };

                fadeToWhiteAnimator.SetTrigger("Fade");
            }
        }

        /// <summary>
        /// The deletion waits for the OK button of the modal dialog. Cancel only writes a log line.
        /// </summary>
        public void DeleteReplay()
        {
            if (SelectedFile != null)
            {
                modalPanel.Choice(new ModalPanelDetails()
                {
                    title = LanguageManager.Instance.GetTextValue("Replay_Delete"),
                    question = string.Format(LanguageManager.Instance.GetTextValue("Replay_DeleteFile"), SelectedFile),
                    button1Details = new EventButtonDetails()
                    {
                        action = () =>
                        {
                            Debug.Log("Close dialog");
                        },
                        buttonTitle = LanguageManager.Instance.GetTextValue("Button_Cancel")
                    },
                    button2Details = new EventButtonDetails()
                    {
                        action = () =>
                        {
                            Debug.Log("Confirm delete of " + SelectedFile);
                            // The service deletes by bare file name. The row is then removed by
                            // its uid in the current order.
                            GameManager.Instance().ReplayService.DeleteReplay(SelectedFile.Name);
                            table.data.Remove(fileUid);
                            // Clearing the selection keeps a later Play or Delete from acting on
                            // the removed file, and the buttons are hidden to match.
                            fileUid = String.Empty;
                            SelectedFile = null;
                            playButton.gameObject.SetActive(false);
                            deleteButton.gameObject.SetActive(false);
                        },
                        buttonTitle = LanguageManager.Instance.GetTextValue("Button_Ok")
                    }
                });
            }
        }
    }
}

/*
 * Builds the HillRecords screen: a state with its canvas, a RecordTabs node holding four tabs,
 * each a button and a records table, and a Back button that calls the state's Menu. The three
 * TableHillRecords tabs get their record type after being made; the Play Games tab has none set.
 * The TabControl receives the tabs in build order.
 */
using System.Collections.Generic;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.States;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class MainMenuScene
    {
        // A TabControl over four tables: tab buttons PersonalButton, LocalButton, WorldButton, PlayGamesButton;
        // tables PersonalRecords, LocalRecords, WorldRecords, PlayGamesRecords.
        private static void BuildHillRecords()
        {
            var records = State<HillRecordsState>("HillRecords", out var canvas);
            var tabControl = Node("RecordTabs", canvas);
            var tabs = new List<GameObject>();
            foreach (var type in new[] { HillRecordType.Personal, HillRecordType.Local, HillRecordType.WorldRecord })
            {
                // WorldRecord is shortened, so Personal gives PersonalTab, PersonalButton and
                // PersonalRecords, while WorldRecord gives WorldTab, WorldButton and WorldRecords.
                var name = type == HillRecordType.WorldRecord ? "World" : type.ToString();
                tabs.Add(RecordsTab(name, name, tabControl.transform));
                // The tab just added is the list's last, and its table is its only
                // TableHillRecords child.
                tabs[tabs.Count - 1].GetComponentInChildren<TableHillRecords>().HillRecordType = type;
            }
            tabs.Add(RecordsTab("PlayGames", "Play Games", tabControl.transform));
            // The tab order is Personal, Local, World, PlayGames.
            tabControl.AddComponent<TabControl>().Tabs = tabs;
            Button("HillRecordsBackButton", canvas, "Back", records.Menu);
        }

        // A tab: its button and its table (TableGpgHillRecords is internal to the game, so it is added by name).
        private static GameObject RecordsTab(string name, string label, Transform parent)
        {
            var tab = Node(name + "Tab", parent);
            Button(name + "Button", tab.transform, label);
            var table = Node(name + "Records", tab.transform);
            // The table type is looked up by full name in TableHillRecords' assembly.
            table.AddComponent(name == "PlayGames"
                ? typeof(TableHillRecords).Assembly.GetType("Vallatec.Skijumper2.Assets.Scripts.UI.TableGpgHillRecords")
                : typeof(TableHillRecords));
            return tab;
        }
    }
}

using System;
using System.Linq;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Xunit;
using Xunit.Abstractions;

namespace Skijumper2.Tests
{
    // Issue 8: an event from the GameMode screen through its hills, the HillResults scene and the PointsSummary scene.
    public class EventTests
    {
        private readonly ITestOutputHelper output;

        public EventTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        // Matti, who has done the tutorial and owns the Four Hills hills, on the GameMode screen.
        private static GameManager FourHillsReady(bool warmUp)
        {
            TestData.NewDataFolder();
            MenuScene.Start();
            MenuScene.CreatePlayer("Matti");
            var manager = GameManager.Instance();
            manager.SettingsService.TutorialChecked = true;
            manager.SettingsService.WarmUpRound = warmUp;
            foreach (var name in new[] { "Oberstdorf", "Garmisch-Partenkirchen", "Innsbruck", "Bischofshofen" })
            {
                manager.HillService.UnlockHill(manager.HillService.GetHill(name).Id);
            }
            PlayerLoop.Click("PlayButton");
            PlayerLoop.Run(1);
            return manager;
        }

        // The human's jump as the jumper ends it (points, then LevelManager.LevelCompleted), then Continue.
        private static void Jump(double distance)
        {
            PlayerLoop.Run(0.5f);
            var jump = GameManager.Instance().PointsService.CurrentJump;
            jump.Distance = distance;
            foreach (Judge judge in Enum.GetValues(typeof(Judge)))
            {
                jump.AddStylePoints(judge, 18);
            }
            LevelManager.Instance().LevelCompleted();
            PlayerLoop.Click("ContinueButton");
            PlayerLoop.Run(0.5f);
        }

        [Fact]
        public void ScratchJump()
        {
            var manager = FourHillsReady(false);
            PlayerLoop.Click("FourHillsButton");
            PlayerLoop.Run(1);
            var watch = System.Diagnostics.Stopwatch.StartNew();
            PlayerLoop.Click("TapToStartButton");
            PlayerLoop.Run(1);
            PlayerLoop.Tap();
            int frames = 0;
            while (!MenuScene.Screen.Contains("ContinueButton") && frames < 60 * 60) { PlayerLoop.RunFrame(); frames++; }
            output.WriteLine(frames + " frames, " + watch.ElapsedMilliseconds + " ms");
            output.WriteLine(MenuScene.Screen);
            output.WriteLine(string.Join("\n", PlayerLoop.Errors));
        }

        [Fact]
        public void Scratch()
        {
            var manager = FourHillsReady(true);
            PlayerLoop.Click("FourHillsButton");
            PlayerLoop.Run(1);
            for (int hill = 0; hill < 4; hill++)
            {
                Jump(100);
                for (int round = 0; round < 2; round++)
                {
                    Jump(140);
                    output.WriteLine("----\n" + string.Join("\n", PlayerLoop.Show().Where(l => !l.StartsWith("[row] Standings") || l.Contains("Matti"))));
                    PlayerLoop.Click("NextHillButton");
                    PlayerLoop.Run(1);
                }
            }
            output.WriteLine("----\n" + string.Join("\n", PlayerLoop.Show().Where(l => l.Contains("Points.") && !l.Contains("-1") || !l.StartsWith("[row]"))));
            output.WriteLine(manager.PlayerService.CurrentPlayer.Coins + "");
            PlayerLoop.Click("NextButton");
            PlayerLoop.Run(1);
            output.WriteLine("---- next\n" + PlayerLoop.ActiveScene + "\n" + MenuScene.Screen);
            Assert.Empty(PlayerLoop.Errors);
        }
    }
}

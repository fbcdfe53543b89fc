/*
 * Tests replays two ways. Through the scenes, SavedPracticeJump plays and saves a practice jump,
 * and the tests then list, sort, play and delete it. Directly against GameManager's replay
 * service, Body gives kinematic bodies and Jump a three-frame replay. Recorded steps are tied to
 * bodies by the ReplayBodyKey identifier, so a body's key must match its steps' BodyKey. Each test
 * gets a new data folder from the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay.Events;
using Vallatec.Skijumper2.Assets.Scripts.Skijumper;
using Xunit;

namespace Skijumper2.Tests
{
    // Replays saved after a jump, listed, watched and deleted through the host's scenes, and the replay
    // service that GameManager holds: recording, files, playback.
    public class ReplayTests
    {
        public ReplayTests()
        {
            TestData.NewDataFolder();
        }

        /// <summary>
        /// The service is read through GameManager on every use, so it follows the GameManager of
        /// the current run rather than one kept from before.
        /// </summary>
        private static IReplayService<Rigidbody2D> service => GameManager.Instance().ReplayService;

        private static Rigidbody2D Body(int key)
        {
            Rigidbody2D body = null;
            // The body is built inside PlayerLoop.Build. It is kinematic, so physics won't move it
            // and only recorded or replayed positions count.
            PlayerLoop.Build(() =>
            {
                var go = new GameObject("Body" + key);
                go.AddComponent<ReplayBodyKey>().UniqueIdentifier = key;
                body = go.AddComponent<Rigidbody2D>();
                body.isKinematic = true;
            });
            return body;
        }

        private static SkijumperReplay Jump()
        {
            // Three frames of two bodies each. Key 0 sits at x = f - 1.5, giving -1.5, -0.5 and
            // 0.5, and key 1 one unit below it. Both turn by -30 × f degrees. One wind event is
            // set at frame 1.
            var replay = new SkijumperReplay("Matti", "Paimio") { Name = "Paimio_Matti_41.50m.rep", Distance = "41.50m", Speed = "-87.25", FramesPerSecond = 50, TotalTime = 60 };
            for (int f = 0; f < 3; f++)
            {
                var frame = new ReplayStepCollection();
                for (int key = 0; key < 2; key++)
                {
                    var step = new ReplayStep { BodyKey = key, Position = new ReplayPosition(new Vector3(f - 1.5f, -key, 0)), Rotate = new ReplayRotation(Quaternion.Euler(0, 0, -30 * f)) };
                    frame.Add(step);
                }
                replay.Replay.Add(frame);
            }
            replay.Events.Add(new SkijumperReplayWindChangedEvent(new WindData { CurrentDirection = -0.5f, TargetDirection = 0.75f, WindTime = 3, StepSpeed = 0.2f, WindVariance = 1.02f, WindScaleX = 0.4f, WindScaleY = 0.4f, LocalEulerZ = 200 }) { Frame = 1 });
            return replay;
        }

        // Matti's practice jump on Paimio, saved from the save panel; then back in the main menu.
        private static void SavedPracticeJump()
        {
            // The tutorial flag set in PlayerPrefs before the start keeps Play from opening the
            // tutorial.
            PlayerPrefs.SetInt("Settings_TutorialChecked", 1);
            MenuScene.Start();
            MenuScene.CreatePlayer("Matti");
            Open("SelectHillsButton");
            PlayerLoop.Click("HillPaimio");
            PlayerLoop.Key(KeyCode.Escape);
            PlayerLoop.Run(1);
            Open("PlayButton");
            Open("PracticeButton");
            PlayerLoop.Click("TapToStartButton");
            // A tap starts the run, a swipe comes 3 s in, and 10 s is allowed for the jump to end
            // so the save button is on screen.
            PlayerLoop.Tap();
            PlayerLoop.Run(3);
            PlayerLoop.Swipe("up");
            PlayerLoop.Run(10);
            PlayerLoop.Click("SaveReplayButton");
            // Escape opens the pause panel, whose Quit button returns to the main menu.
            PlayerLoop.Key(KeyCode.Escape);
            Open("QuitButton");
        }

        private static void Open(string button)
        {
            PlayerLoop.Click(button);
            // Each click is followed by a second of play so that panel moves and scene loads have
            // finished.
            PlayerLoop.Run(1);
        }

        private static List<string> Rows()
        {
            // Rows are the replay table's lines; "Replays.N" is also the name clicked to select
            // the Nth row.
            return PlayerLoop.Show().Where(line => line.StartsWith("[row] Replays.")).ToList();
        }

        [Fact]
        public void ASavedJumpIsListedWithNameDateAndSizeAndTheListSortsOnAHeaderClick()
        {
            SavedPracticeJump();
            var saved = Assert.Single(service.ReplayFiles);
            Assert.StartsWith("Paimio_Matti_", saved.Name);
            // A second replay is saved straight through the service, under a name that sorts first
            // alphabetically.
            service.SaveReplay("Aaa.rep", Jump());
            Open("ReplaysButton");

            Assert.Contains("[table] Replays: File | Created | Size", PlayerLoop.Show());
            // The second row is cut to its first 11 characters, which is the file name alone. Only
            // the practice jump's date and size are compared with the file's.
            Assert.Equal(new[] { saved.Name + " | " + saved.CreationTime.ToShortDateString() + " | " + FileHelper.BytesToString(saved.Length), "Aaa.rep.zip" },
                Rows().Select(row => row.Substring(row.IndexOf(": ") + 2)).Select(row => row.StartsWith("Aaa") ? row.Substring(0, 11) : row));
            // Each click on the Size header flips the order: the first puts the practice jump on
            // top, the second puts the other replay there.
            PlayerLoop.Click("Replays.Size");
            Assert.StartsWith("[row] Replays.1: " + saved.Name, Rows()[0]);
            PlayerLoop.Click("Replays.Size");
            Assert.StartsWith("[row] Replays.1: Aaa.rep.zip", Rows()[0]);
        }

        [Fact]
        public void PlayShowsTheJumpInItsHillWithWorkingControlsAndClockAndLeavingKeepsTheReplay()
        {
            SavedPracticeJump();
            Open("ReplaysButton");
            PlayerLoop.Click("Replays.1");
            Open("ReplayPlayButton");
            var replay = service.CurrentReplay;
            // TotalTime is kept in milliseconds, so dividing by 1000 gives the seconds that the
            // clock shows.
            int length = replay.TotalTime / 1000;
            // Key 1 is the torso; its recorded x is compared with the torso in the scene.
            var torso = Object.FindObjectsOfType<ReplayBodyKey>().Single(key => key.UniqueIdentifier == 1).transform;

            Assert.Equal(GameType.Replay, GameManager.Instance().GameType);
            Assert.Equal("Paimio", PlayerLoop.ActiveScene);
            Assert.Equal("(00:00/00:" + length.ToString("00") + ")", GameObject.Find("ReplayTime").GetComponent<Text>().text);
            Assert.DoesNotContain("[button] TapToStartButton", PlayerLoop.Show());
            // The scene's start tells Gameplay that the jumper is there: the HUD comes on without its score bar.
            Assert.NotNull(GameObject.Find("HUD"));
            Assert.Null(GameObject.Find("ScoreBar"));
            PlayerLoop.Click("ReplayPlayButton");
            PlayerLoop.Run(2.5f);
            // 2.5 s of play at 50 frames a second reaches frame 125, give or take one.
            Assert.InRange(service.CurrentFrame, 125 - 1, 125 + 1);
            Assert.Equal(replay.Replay[service.CurrentFrame][1].Position.X, torso.position.x, 3);
            Assert.Equal("(00:02/00:" + length.ToString("00") + ")", GameObject.Find("ReplayTime").GetComponent<Text>().text);
            PlayerLoop.Click("ReplayPlayButton");
            PlayerLoop.Run(1);
            Assert.Equal(ReplayState.Pause, service.ReplayState);
            int paused = service.CurrentFrame;
            PlayerLoop.Click("ReplayRewindButton");
            PlayerLoop.Run(0.5f);
            // Rewind covers 50 frames in 0.5 s, twice the 25 that half a second holds at 50 frames
            // a second. Forward then brings it back by the same amount.
            Assert.InRange(service.CurrentFrame, paused - 50 - 1, paused - 50 + 1);
            PlayerLoop.Click("ReplayForwardButton");
            PlayerLoop.Run(0.5f);
            Assert.InRange(service.CurrentFrame, paused - 1, paused + 1);
            PlayerLoop.Click("ReplaySlowButton");
            PlayerLoop.Run(1);
            // Slow play covers 25 frames in 1 s, which is half speed.
            Assert.InRange(service.CurrentFrame, paused + 25 - 1, paused + 25 + 1);
            Assert.Equal(replay.Replay[service.CurrentFrame][1].Position.X, torso.position.x, 3);

            PlayerLoop.Key(KeyCode.Escape);
            PlayerLoop.Run(1);
            Assert.Equal("MainMenu", PlayerLoop.ActiveScene);
            // Leaving the replay keeps its file, so the list still has one row.
            Assert.Single(Rows());
        }

        [Fact]
        public void DeleteRemovesTheReplayOnlyWhenConfirmed()
        {
            MenuScene.Start();
            MenuScene.CreatePlayer("Matti");
            service.SaveReplay("Paimio_Matti_41.50m.rep", Jump());
            Open("ReplaysButton");
            PlayerLoop.Click("Replays.1");
            PlayerLoop.Click("ReplayDeleteButton");
            Assert.Contains("Delete replay", PlayerLoop.Show());
            // DialogButton1 cancels the delete, and the file and the row both stay.
            PlayerLoop.Click("DialogButton1");
            Assert.Single(Rows());
            Assert.Single(service.ReplayFiles);

            PlayerLoop.Click("ReplayDeleteButton");
            PlayerLoop.Click("DialogButton2");
            Assert.Empty(Rows());
            Assert.Empty(service.ReplayFiles);
        }

        [Fact]
        public void DeleteAfterAHeaderClickRemovesTheSelectedReplaysRow()
        {
            MenuScene.Start();
            MenuScene.CreatePlayer("Matti");
            service.SaveReplay("Aaa.rep", Jump());
            service.SaveReplay("Bbb.rep", Jump());
            Open("ReplaysButton");
            PlayerLoop.Click("Replays.1");
            // The File header click re-sorts the rows after the first row is picked. The delete
            // removes the replay picked before the sort, wherever the sort moved its row.
            PlayerLoop.Click("Replays.File");
            PlayerLoop.Click("ReplayDeleteButton");
            PlayerLoop.Click("DialogButton2");

            Assert.Equal("Aaa.rep.zip", Assert.Single(service.ReplayFiles).Name);
            Assert.StartsWith("[row] Replays.1: Aaa.rep.zip", Assert.Single(Rows()));
        }

        [Fact]
        public void ASavedReplayIsListedZippedAndReadBackAsTheJumpThatWasWritten()
        {
            var written = Jump();
            service.SaveReplay(written.Name, written);
            // An empty replay is saved too, but no file is listed for it.
            service.SaveReplay("Empty.rep", new SkijumperReplay());

            var file = Assert.Single(service.ReplayFiles);
            Assert.Equal("Paimio_Matti_41.50m.rep.zip", file.Name);
            service.DeleteFromCache(written.Name);
            var read = Assert.IsType<SkijumperReplay>(service.LoadReplay(file.Name));

            // Only the day of the written date comes back. Version reads as 1 and frames per
            // second as the 50 that was written.
            Assert.Equal(new object[] { "Matti", "Paimio", "41.50m", "-87.25", written.Name, (ushort)50, (ushort)1, 60, written.Date.Date },
                new object[] { read.Player, read.Hill, read.Distance, read.Speed, read.Name, read.FramesPerSecond, read.Version, read.TotalTime, read.Date });
            // Steps flattens every frame into key, position and rotation text, so the two replays
            // must match step by step and in order.
            Assert.Equal(Steps(written), Steps(read));
            var wind = Assert.IsType<SkijumperReplayWindChangedEvent>(Assert.Single(read.Events));
            Assert.Equal(1, wind.Frame);
            Assert.Equal(written.Events.Cast<SkijumperReplayWindChangedEvent>().Single().WindData.ToString(), wind.WindData.ToString());

            service.DeleteReplay(file.Name);
            Assert.Empty(service.ReplayFiles);
            Assert.Null(service.LoadReplay(file.Name));
        }

        private static IEnumerable<string> Steps(IGameReplay replay)
        {
            return replay.Replay.SelectMany(frame => frame.Select(s =>
                s.BodyKey + ":" + s.Position.X + "," + s.Position.Y + "," + s.Position.Z + "/" + s.Rotate.W + "," + s.Rotate.X + "," + s.Rotate.Y + "," + s.Rotate.Z));
        }

        [Fact]
        public void RecordingTakesEveryPhysicsStepOfTheBodiesButNoneWhilePaused()
        {
            var head = Body(0);
            var torso = Body(1);
            // The bodies list is cleared and then filled. The event added before Record is not in
            // the finished replay, which holds one event only.
            service.ClearBodies();
            service.AddBodyRange(new[] { head, torso });
            service.AddReplayEvent(new ReplayEvent(0));

            head.transform.position = new Vector3(1, 0, 0);
            service.Record(new SkijumperReplay("Matti", "Paimio"));
            // 0.1 s at 50 physics steps a second records 5 frames with the head at x 1. The 1 s
            // paused records none, and 0.1 s more records 5 with x 2. That gives 10 frames, 200 ms
            // in total, with the later event at frame 5.
            PlayerLoop.Run(0.1f);
            head.transform.position = new Vector3(2, 0, 0);
            service.AddReplayEvent(new ReplayEvent(0));
            service.Pause();
            PlayerLoop.Run(1);
            service.Resume();
            PlayerLoop.Run(0.1f);
            service.Stop();
            // A second after Stop no more frames are added.
            PlayerLoop.Run(1);

            var replay = service.CurrentReplay;
            Assert.Equal(50, replay.FramesPerSecond);
            Assert.Equal(10, replay.Replay.Count);
            Assert.Equal(200, replay.TotalTime);
            Assert.Equal(new[] { 0, 1 }, replay.Replay[0].Select(s => s.BodyKey));
            Assert.Equal(new[] { 1f, 2f }, new[] { replay.Replay[4][0].Position.X, replay.Replay[5][0].Position.X });
            Assert.Equal(5, Assert.Single(replay.Events).Frame);
        }

        [Fact]
        public void PlaybackMovesTheBodiesWithinTheFrameBoundsAndInvokesTheEventsItPasses()
        {
            var head = Body(0);
            var torso = Body(1);
            service.ClearBodies();
            service.AddBody(head);
            service.AddBody(torso);
            var invoked = new List<float>();
            EventManager.Instance.AddListener<ReplayEventInvokeEvent>(e => invoked.Add(service.ReplaySpeedFactor));
            service.CurrentReplay = Jump();

            // Rewind on a freshly set replay leaves it stopped at frame 0.
            service.Rewind();
            Assert.False(service.IsPlaying);
            // In slow forward the first 1/30 s applies frame 0, with the head at -1.5, and the
            // next one frame 1.
            service.SlowForward();
            PlayerLoop.Run(1 / 30f);
            Assert.Equal(0, service.CurrentFrame);
            Assert.Equal(-1.5f, head.transform.position.x, 3);
            PlayerLoop.Run(1 / 30f);
            Assert.Equal(1, service.CurrentFrame);

            // Play runs to the last frame, 2, and pauses there with nothing left to go forward to.
            // The head is at 0.5, the torso at -1, and the -60° turn reads as 300.
            service.Play();
            PlayerLoop.Run(1);
            Assert.Equal(ReplayState.Pause, service.ReplayState);
            Assert.Equal(2, service.CurrentFrame);
            Assert.False(service.CanForward);
            Assert.Equal(0.5f, head.transform.position.x, 3);
            Assert.Equal(-1f, torso.transform.position.y, 3);
            Assert.Equal(300f, head.transform.eulerAngles.z, 1);

            // Rewinding a second from frame 2 stops at 0, with nothing left to rewind.
            service.Rewind();
            PlayerLoop.Run(1);
            Assert.Equal(0, service.CurrentFrame);
            Assert.False(service.CanRewind);
            // The wind event at frame 1 fires once going forward, at speed factor 1, and once when
            // the rewind passes it, at -2.
            Assert.Equal(new[] { 1f, -2f }, invoked);
        }
    }
}

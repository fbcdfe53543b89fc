/*
 * Plays whole practice and tutorial jumps through the host's PlayerLoop, the way a player would.
 * NewPlayer gives a new data folder and a first player in the main menu. StartPractice goes on
 * from there to the tap that starts a practice round. SlideToTheEdge and Jump then play the inrun,
 * the takeoff and the landing or the fall. Each test checks the HUD texts, GameManager's services
 * and the static flags on SkijumperBehavior and SkijumperPhysicsBehavior. The distance test calls
 * DistanceHelper directly. The judging test builds a JudgingBehavior and sets its flags by hand.
 */
using System.IO;
using System.Linq;
using Skijumper2.Host;
using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.Behaviors;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Vallatec.Skijumper2.Assets.Scripts.GameObjects;
using Vallatec.Skijumper2.Assets.Scripts.Skijumper;
using Xunit;

namespace Skijumper2.Tests
{
    // Jumps on the host's hill scenes, played with the host's input as a player does.
    public class GameplayTests
    {
        [Fact]
        public void FirstPlayRunsTheTutorialOnPaimioToItsEndPaysItsRewardAndMarksItDone()
        {
            // This is unlike StartPractice, which marks the tutorial done and picks Practice after
            // Play. Here the tutorial is still open, so Play alone lands in the Paimio level half
            // a second later.
            NewPlayer();
            PlayerLoop.Click("PlayButton");
            PlayerLoop.Run(0.5f);
            Assert.Equal("Paimio", PlayerLoop.ActiveScene);

            PlayerLoop.Click("TapToStartButton");
            // Twelve taps step through the tutorial's screens before the jump is played.
            for (int stage = 0; stage < 12; stage++)
            {
                PlayerLoop.Tap("Tutorial");
            }
            PlayerLoop.Run(1);
            Jump(true);
            // Show returns the visible lines of the screen, and the closing message is among them
            // once the round has ended.
            Assert.Contains("Well done! You finished the tutorial.", PlayerLoop.Show());

            // Three more taps close the tutorial and return to the main menu. There the reward is
            // checked: 500 coins to a player who started with none. The tutorial's done flag is
            // checked as well.
            for (int stage = 0; stage < 3; stage++)
            {
                PlayerLoop.Tap("Tutorial");
            }
            PlayerLoop.RunFrame();
            var game = GameManager.Instance();
            Assert.Equal("MainMenu", PlayerLoop.ActiveScene);
            Assert.Equal(500, game.PlayerService.CurrentPlayer.Coins);
            Assert.True(game.SettingsService.TutorialChecked);
            // Errors holds what the run logged as errors; the test expects none for the whole
            // tutorial.
            Assert.Empty(PlayerLoop.Errors);
        }

        [Fact]
        public void PracticeJumpsAreScoredShownAndStoredAndAFallCountsAsOne()
        {
            // StartPractice ends on the tap-to-start click, and the counter text is read 2 s after
            // it.
            StartPractice();
            PlayerLoop.Run(2);
            Assert.Equal("7.98", Text("Counter"));

            // Distance and speed are checked only within ranges. The HUD texts are compared with
            // the values the points service holds: distance with two decimals and an "m", and the
            // total with one decimal.
            Jump(true);
            var game = GameManager.Instance();
            var jump = game.PointsService.CurrentJump;
            Assert.False(SkijumperBehavior.HasFallen);
            Assert.InRange(jump.Distance, 25, 50);
            Assert.InRange(jump.Speed, 50, 65);
            Assert.Equal(jump.Distance.ToString("0.00") + "m", Text("Distance"));
            Assert.Equal(jump.TotalPoints.ToString("F01"), Text("Total"));
            // Each of the five judges, A to E, gives 18.0 for the two-footed landing that
            // Jump(true) makes.
            Assert.All("ABCDE", judge => Assert.Equal("18.0", Text("Marks" + judge)));
            int player = game.PlayerService.CurrentPlayer.Id;
            // One landed practice jump counts once in the statistics and adds one experience
            // point. It also reports the first practice achievement.
            Assert.Equal(1, game.PlayerStatisticsService.GetPlayerStatistics(player).PracticeJumps);
            Assert.Equal(1, game.PlayerService.CurrentPlayer.ExperiencePoints);
            string[] achievements = null;
            // The assertion right after reads the array, so the achievements callback has to run
            // before LoadAchievements returns.
            Social.LoadAchievements(a => achievements = a.Select(x => x.id).ToArray());
            Assert.Contains("ACHIEVEMENT_PRACTICE_1", achievements);

            // Continue and then tap-to-start begin a second round on the same hill.
            PlayerLoop.Click("ContinueButton");
            PlayerLoop.RunFrame();
            PlayerLoop.Click("TapToStartButton");
            PlayerLoop.Run(1);
            // No tap after the takeoff, so the jumper falls. Every style mark is then 8. The fall
            // counts as a second practice jump and as the first fallen jump, and experience stays
            // at 1.
            Jump(false);
            Assert.True(SkijumperBehavior.HasFallen);
            Assert.All(game.PointsService.CurrentJump.StylePoints.Values, marks => Assert.Equal(8, marks));
            var statistics = game.PlayerStatisticsService.GetPlayerStatistics(player);
            Assert.Equal(2, statistics.PracticeJumps);
            Assert.Equal(1, statistics.FallenJumps);
            Assert.Equal(1, game.PlayerService.CurrentPlayer.ExperiencePoints);
        }

        // A swipe up on the inrun, a finger's or the mouse's, takes off where it is made, short of the jump point.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ASwipeUpOnTheInrunTakesOffAtOnce(bool mouse)
        {
            StartPractice();
            // Mouse picks whether Swipe is made with the mouse or with a finger; the theory runs
            // both.
            PlayerLoop.Mouse = mouse;
            var jumper = SlideToTheEdge();
            // SlideToTheEdge stops the torso 5 short of the jump point, so the jumper is flying
            // before jumpPointPassed is ever set.
            PlayerLoop.Swipe("up");
            Assert.Equal(SkijumperState.Flying, jumper.behavior.State);
            Assert.False(SkijumperBehavior.jumpPointPassed);
        }

        // A body part set to sound on landing, but given no clip, still lets the landing be measured.
        [Fact]
        public void ALandingIsMeasuredWhenABodyPartSoundsButHasNoClip()
        {
            StartPractice();
            // Every body part is set to sound on collision. The landing must still set
            // DistanceCalculated and log no error.
            foreach (var part in Object.FindObjectsOfType<SkijumperCollision>())
            {
                part.playSoundOnCollision = true;
            }
            PlayerLoop.Run(1);
            Jump(true);
            Assert.True(SkijumperBehavior.DistanceCalculated);
            Assert.Empty(PlayerLoop.Errors);
        }

        // Each fall takes the fallen pose, not only the session's first: two runs down the inrun with neither a
        // swipe nor a landing, the second looked at as it falls, its skis still on.
        [Fact]
        public void ASecondFallTakesTheFallenPose()
        {
            StartPractice();
            PlayerLoop.Run(1);
            // A tap starts the run and no swipe follows, so the jumper leaves the table without
            // taking off and falls. Up to 1500 frames are allowed for the round to end.
            PlayerLoop.Tap();
            for (int frame = 0; frame < 1500 && !SkijumperBehavior.RoundCompleted; frame++)
            {
                PlayerLoop.RunFrame();
            }
            Assert.True(SkijumperBehavior.HasFallen);
            PlayerLoop.Click("ContinueButton");
            PlayerLoop.RunFrame();
            PlayerLoop.Click("TapToStartButton");
            PlayerLoop.Run(1);
            PlayerLoop.Tap();
            // The second run is stepped only until the fall begins, then 0.05 s more. This way the
            // pose is checked in mid-fall, while both skis are still attached.
            for (int frame = 0; frame < 900 && !SkijumperBehavior.HasFallen; frame++)
            {
                PlayerLoop.RunFrame();
            }
            PlayerLoop.Run(0.05f);
            var jumper = Object.FindObjectOfType<SkijumperPhysicsBehavior>();
            Assert.False(jumper.LeftSkiLoose || jumper.RightSkiLoose);
            // The fallen pose shows in the left arm hinge's lower limit of -180.
            Assert.Equal(-180, jumper.LeftArm.GetComponent<HingeJoint2D>().limits.min);
        }

        [Fact]
        public void PauseResumeSkipScreenshotAndQuitToTheMainMenu()
        {
            StartPractice();
            // Pause stops time with a timeScale of 0, and Resume sets it back to 1.
            PlayerLoop.Click("PauseButton");
            Assert.Equal(0, Time.timeScale);
            PlayerLoop.Click("ResumeButton");
            PlayerLoop.Run(1);
            Assert.Equal(1, Time.timeScale);

            // The tap starts the run. The screenshot is the only png in the Screenshots folder
            // under the data path.
            PlayerLoop.Tap();
            PlayerLoop.Click("ScreenshotButton");
            Assert.Single(Directory.GetFiles(Path.Combine(PlayerLoop.DataPath, "Screenshots"), "*.png"));
            // The skip button appears only partway into the run; the loop waits for it for up to
            // 900 frames.
            for (int frame = 0; frame < 900 && GameObject.Find("SkipButton") == null; frame++)
            {
                PlayerLoop.RunFrame();
            }
            PlayerLoop.Click("SkipButton");
            PlayerLoop.Run(0.1f);
            Assert.True(SkijumperBehavior.RoundCompleted);
            // Skipping ends the round with no landing, and every style mark is 0.
            Assert.All(GameManager.Instance().PointsService.CurrentJump.StylePoints.Values, marks => Assert.Equal(0, marks));

            PlayerLoop.Click("ContinueButton");
            PlayerLoop.RunFrame();
            PlayerLoop.Click("TapToStartButton");
            // Pausing the new round sets the time scale to 0. Quitting from the pause panel
            // returns to the main menu with it back at 1.
            PlayerLoop.Click("PauseButton");
            PlayerLoop.Click("QuitButton");
            Assert.Equal("MainMenu", PlayerLoop.ActiveScene);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void DistanceIsMeasuredAlongTheLandingSlopeFromTheJumpPoint()
        {
            // The expected distances add up segment lengths from the slope point at x = 0, which
            // is below the jump point given as Vector3.zero. From (0,-2) to (3,-6) is 5. Then
            // (6,-10) lies halfway along the 10-long segment to (9,-14), so the total is 5 + 5.
            var slope = new[] { new Vector2(-4, -2), new Vector2(0, -2), new Vector2(3, -6), new Vector2(9, -14), new Vector2(20, -14) };
            Assert.Equal(5 + 5, DistanceHelper.CalculateEntityDistance(slope, Vector3.zero, new Vector2(6, -10), false), 4);
            // (13,-14) is on the flat last segment: 5 + 10 to reach (9,-14), then 4 more gives 19.
            Assert.Equal(15 + 4, DistanceHelper.CalculateEntityDistance(slope, Vector3.zero, new Vector2(13, -14), false), 4);
        }

        [Theory]
        [InlineData(false, true, false, false, false, 20)]
        [InlineData(false, false, true, true, true, 11.5)]
        public void JudgesMarkTheLandingAndTheOutrunFromTheJumpsFlags(bool fallen, bool telemark, bool hands, bool bottom, bool squat, double marks)
        {
            // The judge is built straight onto a new GameObject, with no hill scene around it.
            TestData.NewDataFolder();
            var judge = new GameObject("Judge").AddComponent<JudgingBehavior>();
            // Before Started and Ended are set, the judge gives no marks and returns false.
            Assert.False(judge.CalculateStylePoint());
            // These are statics that the judge reads. The first row is a telemark landing, marked
            // 20. The second row, with hands, bottom and squat together, is marked 11.5.
            SkijumperBehavior.HasFallen = fallen;
            SkijumperPhysicsBehavior.TelemarkLandingAngles = telemark;
            SkijumperBehavior.HasArmsTouched = hands;
            SkijumperBehavior.HasBottomTouched = bottom;
            SkijumperBehavior.HasSquat = squat;
            judge.Started = judge.Ended = true;

            Assert.True(judge.CalculateStylePoint());
            Assert.Equal(marks, judge.StylePoints);
        }

        // A fresh start in the main menu with a first player made through the new-player dialog.
        private static void NewPlayer()
        {
            // Registering the host's scene builders comes before loading MainMenu. One frame lets
            // the scene start before the player button is clicked.
            TestData.NewDataFolder();
            SceneBuilders.RegisterAll();
            PlayerLoop.LoadScene("MainMenu");
            PlayerLoop.RunFrame();
            PlayerLoop.Click("PlayerInfoButton");
            PlayerLoop.Type("DialogInput", "Ann");
            // DialogButton2 confirms the new-player dialog with the typed name.
            PlayerLoop.Click("DialogButton2");
        }

        // Practice on Paimio, the tutorial done, up to the tap that starts the level.
        private static void StartPractice()
        {
            NewPlayer();
            // With the tutorial marked done, Play leads to the practice choice rather than
            // straight into the tutorial.
            GameManager.Instance().SettingsService.TutorialChecked = true;
            PlayerLoop.Click("SelectHillsButton");
            PlayerLoop.Click("HillPaimio");
            PlayerLoop.Click("HillSelectBackButton");
            PlayerLoop.Click("PlayButton");
            PlayerLoop.Click("PracticeButton");
            PlayerLoop.RunFrame();
            PlayerLoop.Click("TapToStartButton");
        }

        // A tap, then down the inrun to the table's edge: the torso 5 m short of it, 6.5 s after the start.
        private static SkijumperPhysicsBehavior SlideToTheEdge()
        {
            var jumper = Object.FindObjectOfType<SkijumperPhysicsBehavior>();
            // The stop point is on x only: 5 left of the hill's jump point.
            var edge = Object.FindObjectOfType<HillGameObject>().JumpPoint.transform.position.x - 5;
            PlayerLoop.Tap();
            // The 600-frame cap ends the loop even if the torso never reaches the edge. The jumper
            // is returned either way, and only the caller's later checks catch a short slide.
            for (int frame = 0; frame < 600 && jumper.Torso.transform.position.x < edge; frame++)
            {
                PlayerLoop.RunFrame();
            }
            return jumper;
        }

        // Down the inrun, a swipe up at the table's edge, a tap to land on both feet a second later (or no landing
        // at all), and on to the end of the level.
        private static void Jump(bool land)
        {
            SlideToTheEdge();
            PlayerLoop.Swipe("up");
            // The speed text is on the HUD, with its unit, half a second after the takeoff.
            PlayerLoop.Run(0.5f);
            Assert.EndsWith(" km/h", Text("Speed"));
            PlayerLoop.Run(0.5f);
            // Without this tap no landing is made, and the jumper falls.
            if (land)
            {
                PlayerLoop.Tap();
            }
            // The round is given up to 900 frames to complete after the landing or the fall, and
            // the assertion after the loop fails if it hasn't.
            for (int frame = 0; frame < 900 && !SkijumperBehavior.RoundCompleted; frame++)
            {
                PlayerLoop.RunFrame();
            }
            Assert.True(SkijumperBehavior.RoundCompleted);
        }

        private static string Text(string name)
        {
            // GameObject.Find returns null for a missing or inactive object. The call then throws,
            // which fails the test.
            return GameObject.Find(name).GetComponent<Text>().text;
        }
    }
}

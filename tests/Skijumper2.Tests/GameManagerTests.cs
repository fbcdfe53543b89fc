using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Xunit;

namespace Skijumper2.Tests
{
    // GameManager on the engine stand-in: made on demand, kept over scene loads, running the scene's states.
    public class GameManagerTests
    {
        private const string Scene = "TestMenu";

        public GameManagerTests()
        {
            TestData.NewDataFolder();
            PlayerLoop.RegisterScene(Scene, () =>
            {
                new GameObject("TestMenu").AddComponent<MenuState>();
                new GameObject("Other").AddComponent<OtherState>();
                // The scene's own GameManager: a second load must not replace the first one.
                new GameObject("SceneGameManager").AddComponent<GameManager>();
            });
        }

        [Fact]
        public void InstanceWithoutASceneMakesTheManagerAndItsServicesFromThePackagedDatabase()
        {
            GameManager manager = GameManager.Instance();

            Assert.Same(manager, GameManager.Instance());
            Assert.Equal(9, manager.HillService.GetHills().Count);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, GameConstants.DatabaseName)));

            PlayerLoop.LoadScene(Scene);
            PlayerLoop.RunFrame();
            Assert.Same(manager, GameManager.Instance());
            Assert.Null(GameObject.Find("SceneGameManager"));
        }

        [Fact]
        public void EntersTheSceneStateSwitchesAndTicksTheCurrentOne()
        {
            GameManager manager = GameManager.Instance();
            PlayerLoop.LoadScene(Scene);
            var menu = Object.FindObjectOfType<MenuState>();
            var other = Object.FindObjectOfType<OtherState>();

            Assert.Equal(new[] { "enter TestMenu from none" }, menu.Log);
            Assert.Equal(new[] { "exit to none" }, other.Log);
            Assert.Same(manager, menu.Manager);
            PlayerLoop.RunFrame();
            manager.SwitchState("Other");
            manager.SwitchState("NoSuchState");
            PlayerLoop.RunFrame();

            Assert.Equal(new[] { "enter TestMenu from none", "tick", "exit to Other" }, menu.Log);
            Assert.Equal(new[] { "exit to none", "enter Other from TestMenu", "tick" }, other.Log);
        }

        [Fact]
        public void APushedStateIsEnteredWhenTheSceneIsLoadedAgain()
        {
            GameManager manager = GameManager.Instance();
            PlayerLoop.LoadScene(Scene);
            manager.PushState("Other");
            PlayerLoop.LoadScene(Scene);

            Assert.Equal(new[] { "exit to none" }, Object.FindObjectOfType<MenuState>().Log);
            Assert.Equal(new[] { "enter Other from none" }, Object.FindObjectOfType<OtherState>().Log);
        }

        [Fact]
        public void MuteTogglesAndTheVolumeIsKeptInTheSettings()
        {
            GameManager manager = GameManager.Instance();
            manager.Volume = 0.8f;
            manager.Mute();
            Assert.True(manager.IsMuted);
            Assert.Equal(0, AudioListener.volume);
            manager.Mute();
            Assert.False(manager.IsMuted);
            Assert.Equal(0.8f, manager.Volume);

            string folder = Application.persistentDataPath;
            PlayerLoop.Reset(folder);
            Assert.Equal(0.8f, GameManager.Instance().Volume);
            Assert.Equal(0.8f, AudioListener.volume);
        }

        [Fact]
        public void ClearStateStartsAFreshJumpOnTheCurrentHill()
        {
            GameManager manager = GameManager.Instance();
            manager.HillService.SetCurrentHill("Paimio");
            manager.PointsService.CurrentJump = null;
            int instantiated = 0;
            EventManager.EventDelegate<SkijumperInstantiatedEvent> listener = e => instantiated++;
            EventManager.Instance.AddListener(listener);
            manager.ClearState();
            EventManager.Instance.RemoveListener(listener);

            Assert.Same(manager.HillService.GetHill("Paimio"), manager.PointsService.CurrentJump.Hill);
            Assert.Equal(0, manager.PointsService.CurrentJump.Distance);
            Assert.Equal(1, instantiated);
        }

        private abstract class LoggingState : AbstractState
        {
            public readonly List<string> Log = new List<string>();

            public override void Enter(AbstractState from)
            {
                Log.Add("enter " + GetName() + " from " + (from == null ? "none" : from.GetName()));
            }

            public override void Exit(AbstractState to)
            {
                Log.Add("exit to " + (to == null ? "none" : to.GetName()));
            }

            public override void Tick()
            {
                Log.Add("tick");
            }
        }

        private class MenuState : LoggingState
        {
            public override string GetName()
            {
                return Scene;
            }
        }

        private class OtherState : LoggingState
        {
            public override string GetName()
            {
                return "Other";
            }
        }
    }
}

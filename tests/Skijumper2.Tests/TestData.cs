using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Database;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Security;

namespace Skijumper2.Tests
{
    // A fresh start: a new data folder (empty PlayerPrefs, no objects; the game copies the packaged database anew)
    // and a new EventManager, so no service of an earlier test still listens; the engine's random numbers (the
    // wind) start from the same seed, so a jump goes the same way in every run.
    internal static class TestData
    {
        public static string NewDataFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "Skijumper2.Tests", Guid.NewGuid().ToString("N"));
            PlayerLoop.Reset(folder);
            UnityEngine.Random.InitState(1);
            typeof(EventManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            return folder;
        }

        public static IDatabase NewDatabase()
        {
            NewDataFolder();
            return OpenDatabase();
        }

        // The database of the current data folder, opened again as on the next start.
        public static IDatabase OpenDatabase()
        {
            var database = new LocalSkijumperDatabase(GameConstants.DatabaseName, new PlainCryptoService(), string.Empty, string.Empty);
            database.Initialize();
            return database;
        }
    }
}

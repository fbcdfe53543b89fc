/*
 * Opens the game's SQLite database in Unity's persistent data folder, first copying it there from
 * the app package's assets when no file exists yet. Initialize makes sure each entity table
 * exists. It refills Hill from the packaged database when that table had to be made anew, and
 * turns foreign keys on. Drop removes all six tables. The connection, crypto service, key seed and
 * IV are kept for callers through the IDatabase members.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;
using Vallatec.Skijumper2.Assets.Scripts.Security;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Database
{
    using System;
    using Entities;
    using SQLite;
    using System.IO;

    public class LocalSkijumperDatabase : IDatabase
    {
        private readonly SQLiteConnection _connection;
        private readonly string _dbPath;

        public LocalSkijumperDatabase(string DatabaseName,
            ICryptoService cryptoService, string keySeed, string sIV)
        {
            Debug.Log("LocalSkijumperDatabase Initialize");
            CryptoService = cryptoService;
            KeySeed = keySeed;
            IV = sIV;

            try
            {
                // The database lives at this path; it is copied once and reused on later starts.
                var filepath = string.Format("{0}/{1}", Application.persistentDataPath, DatabaseName);
                if (!File.Exists(filepath))
                {
                    Debug.Log("Database not in Persistent path");
                    // if it doesn't ->
                    // open StreamingAssets directory and load the db ->

                    try
                    {
                        // Reads the database bundled in the app package's assets through a jar
                        // URL.
                        var loadDb = new WWW("jar:file://" + Application.dataPath + "!/assets/" + DatabaseName);

                        // Blocks until the whole asset has loaded, since its bytes are needed
                        // right below.
                        while (!loadDb.isDone)
                        {
                        }

                        // A failed or empty load writes no file, so the next start tries the copy again.
                        if (!string.IsNullOrEmpty(loadDb.error) || loadDb.bytes.Length == 0)
                        {
                            throw new Exception("Loading " + DatabaseName + " from assets failed: " + loadDb.error);
                        }
                        File.WriteAllBytes(filepath, loadDb.bytes);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError(ex.FormatStackTrace());
                        // The outer catch takes this exception, so it is logged again rather than
                        // leaving the constructor.
                        throw new Exception("DB initialize copy from assets failed");
                    }
                    // then save to Application.persistentDataPath
                    Debug.Log("Database written to " + filepath);
                }

                var dbPath = filepath;
                // Opened read-write on the persistent copy, never on the packaged asset.
                _connection = new SQLiteConnection(dbPath,
                    SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true);

                Debug.Log("Final PATH: " + dbPath);
                _dbPath = dbPath;
            }
            catch (Exception ex)
            {
                // Failures are only logged: the object is still built, with a null connection and
                // path.
                Debug.LogError(ex.FormatStackTrace());
            }
        }

        public string DatabasePath
        {
            get { return _dbPath; }
        }

        public ICryptoService CryptoService { get; private set; }

        public string KeySeed { get; private set; }

        public string IV { get; private set; }

        public SQLiteConnection GetConnection()
        {
            return _connection;
        }

        public void Initialize()
        {
            _connection.CreateTable<Player>();
            _connection.CreateTable<HillRecord>();
            // A hill table made anew (after Drop) gets the hills that ship in the packaged database.
            if (_connection.CreateTable<Hill>() == CreateTableResult.Created)
            {
                CopyPackagedHills();
            }
            _connection.CreateTable<PersonalHillRecord>();
            _connection.CreateTable<WorldRecord>();
            _connection.CreateTable<PlayerStatistics>();
            // SQLite keeps this setting per connection, so it applies to the one connection shared
            // here.
            var cmd = _connection.CreateCommand("PRAGMA foreign_keys = ON");

            cmd.ExecuteNonQuery();
        }

        private void CopyPackagedHills()
        {
            // A temporary file beside the live database, removed at the end.
            var packaged = _dbPath + ".packaged";
            File.WriteAllBytes(packaged, new WWW("jar:file://" + Application.dataPath + "!/assets/" + Path.GetFileName(_dbPath)).bytes);
            _connection.Execute("ATTACH DATABASE ? AS packaged", packaged);
            // SELECT * relies on both Hill tables having the same columns in the same order.
            _connection.Execute("INSERT INTO Hill SELECT * FROM packaged.Hill");
            // Detached before deletion so the file is no longer in use.
            _connection.Execute("DETACH DATABASE packaged");
            File.Delete(packaged);
        }

        public void Drop()
        {
            _connection.DropTable<Player>();
            _connection.DropTable<HillRecord>();
            _connection.DropTable<Hill>();
            _connection.DropTable<PersonalHillRecord>();
            _connection.DropTable<WorldRecord>();
            _connection.DropTable<PlayerStatistics>();
        }
    }
}

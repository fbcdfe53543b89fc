/*
 * Declares a database holder that exposes its SQLite connection, file path, initialize and drop
 * operations, and a crypto service with its key seed and IV.
 */
using Vallatec.Skijumper2.Assets.Scripts.Security;
using SQLite;

namespace Vallatec.Skijumper2.Assets.Scripts.Database
{
    public interface IDatabase
    {
        /*
         * Methods
         */
        SQLiteConnection GetConnection();
        void Initialize();

        /*
         * Properties
         */
        string DatabasePath { get; }
    
        void Drop();
        ICryptoService CryptoService { get; }
        string KeySeed { get; }
        string IV { get; }
    }
}

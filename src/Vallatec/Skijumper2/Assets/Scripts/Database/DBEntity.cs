using System;
using System.Globalization;
using System.Linq;
using SQLite;
using Vallatec.Skijumper2.Assets.Scripts.Game.Helpers;

namespace Vallatec.Skijumper2.Assets.Scripts.Database
{
    /// <summary>
    /// Base of the stored entities. The mapper reads attributes from the class, not from IDBEntity,
    /// so they stand here again. GetHashCode is the checksum: a hash of the row's values, Seed
    /// included, but not Id, Checksum or the timestamps. Equals stays reference equality.
    /// </summary>
    [Serializable]
    public abstract class DBEntity : IDBEntity
    {
        [PrimaryKey, AutoIncrement, Column("Id")]
        public int Id { get; set; }
        [Column("Created")]
        public DateTime Created { get; set; }
        [Column("Modified")]
        public DateTime Modified { get; set; }
        [Column("Checksum")]
        public int Checksum { get; set; }
        [Column("Seed")]
        public int Seed { get; set; }

        public override int GetHashCode()
        {
            return CommonHelpers.StableHash(GetType().GetProperties()
                .Where(p => p.CanWrite && p.Name != "Id" && p.Name != "Checksum" && p.Name != "Created" && p.Name != "Modified"
                    && !p.IsDefined(typeof(IgnoreAttribute), true))
                .OrderBy(p => p.Name, StringComparer.Ordinal)
                .Select(p => (object)(p.Name + "=" + Convert.ToString(p.GetValue(this), CultureInfo.InvariantCulture)))
                .ToArray());
        }
    }
}

/*
 * Declares the columns every stored entity shares: an Id primary key, creation and modification
 * times, and checksum and seed integers.
 */
using System;
using SQLite;

namespace Vallatec.Skijumper2.Assets.Scripts.Database
{
    public interface IDBEntity
    {
        [PrimaryKey, Column("Id")]
        int Id { get; set; }
        [Column("Created")]
        DateTime Created { get; set; }
        [Column("Modified")]
        DateTime Modified { get; set; }
        [Column("Checksum")]
        int Checksum { get; set; }
        [Column("Seed")]
        int Seed { get; set; }
    }
}

/*
 * Keeps three levels of hill records: personal bests per hill and player, a record per hill, and
 * world records with distance, speed, date and landing point. The Is* checks compare a jump or
 * record against the stored best, and the Clear* methods remove records for one player, one hill,
 * or by list index.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces
{
	public interface IHillRecordService
	{
		double GetPersonalBest( int hillId, int playerId );
		PersonalHillRecord GetPersonalRecord( int hillId, int playerId );
		bool IsPersonalBest( int hillId, int playerId, JumpPoints jumpPoints );
		bool IsPersonalBest( PersonalHillRecord hr );
		/// <summary>
		/// The world record check takes distance, speed and a Vector3 position, matching what
		/// SaveWorldRecord stores.
		/// </summary>
		bool IsWorldRecord(int hillId, int playerId, double distance, double speed, Vector3 position);
		bool SaveWorldRecord(int hillId, double distance, string player, DateTime date, double speed, Vector3 landingPoint);
		List<PersonalHillRecord> GetPersonalHillRecords(int playerId);
		bool IsHillRecord( int hillId, int playerId , JumpPoints jumpPoints);
		List<HillRecord> GetHillRecords();
		List<WorldRecord> GetWorldRecords();
		WorldRecord GetWorldRecord( int hillId );
		/// <summary>
		/// Besides the record value, this overload returns an index through its out parameter.
		/// </summary>
		double GetHillRecord( int hillId, out int hillIndex);
		double GetHillRecord( int hillId );

		void ClearPersonalRecords( int playerId );
		void ClearPersonalRecord(int hillId, int playerId);
		/// <summary>
		/// The *At clear methods take a list index rather than a hill id.
		/// </summary>
		void ClearPersonalRecordAt( int index, int playerId );
		void ClearRecord( int hillId );
		void ClearRecords();
		void ClearRecordsAt(int index);
		/// <summary>
		/// AddBannedHill takes a hill id, the same key the record queries use.
		/// </summary>
		void AddBannedHill( int hillId );
	}
}

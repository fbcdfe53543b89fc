/*
 * Describes one competition series: its leaderboard id, name, hills, round count, the scenes it
 * unlocks and its date window. It holds point tables for individual and for team and mixed
 * results, calculates individual results one hill at a time, and Clear resets them.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using System;
using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.GameEvents
{
    public interface IGameEventResults
	{
		string LeaderBoardId { get; }
		string Name { get; }
		GameEvent GameEvent { get; }
		string[] ScenesToUnlock {get;}
		int[] IndividualPoints { get; }
		/// <summary>
		/// Results map an int key to a double score.
		/// </summary>
		Dictionary<int, double> IndividualResults { get; }
		int[] TeamAndMixedPoints { get; }
		void CalculateIndividualHillResults( int hillId );
		void Clear();
		List<Hill> Hills { get; }
		bool Unlocked { get; }
		bool UnlockedBetweenDates { get; }
		DateTime StartDate{get;}
		DateTime EndDate { get; }
		/// <summary>
		/// Rewards depend on both the player's level and the finishing position, per competition or
		/// for the whole series.
		/// </summary>
		int SingleCompetitionReward(int playerLevel, int position);
		int EventReward(int playerLevel, int position);
		int Rounds { get; }
		bool IsLeader { get; set; }
	}
}

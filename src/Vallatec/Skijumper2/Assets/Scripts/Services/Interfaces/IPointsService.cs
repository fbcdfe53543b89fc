/*
 * Collects jump points and totals. JumpPoints and HillTotalPoints are keyed by a pair of ints,
 * TotalPoints by a single int, and GetHillResults returns the pair-keyed totals for one hill as a
 * list that can be sorted into a ranking.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces
{
	public interface IPointsService
	{
		void AddJumpPoints(int playerId, JumpPoints jumpPoints);
		JumpPoints CurrentJump { get; set; }
		Dictionary<KeyValuePair<int, int>, List<JumpPoints>> JumpPoints { get; }
		Dictionary<int, double> TotalPoints { get; }
		Dictionary<KeyValuePair<int,int>, double> HillTotalPoints { get; }
		List<KeyValuePair<KeyValuePair<int, int>, double>> GetHillResults(int hillId);
		void Clear();
		JumpPoints GetPreviousPoints(int playerId, int hillId);
		JumpPoints GeneratePointsForPlayer(IPlayer p, Hill hill);
		/// <summary>
		/// The current competition series is held here with the points it governs.
		/// </summary>
		GameEvents.IGameEventResults CurrentEvent { get; set; }
	}
}

/*
 * Per-player jump statistics: one Add method per counter, plus AddJump, which takes every flag and
 * the distance of a jump in one call.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;

namespace Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces
{
	public interface IPlayerStatisticsService
	{
		void AddWorldCupJump( int playerId );
		void AddPracticeJump(int playerId);
		void AddOverKPoint(int playerId);
		void AddOverHSPoint(int playerId);
		void AddTelemark(int playerId);
		void AddFallen(int playerId);
		void AddJump( GameType gameType, int playerId, int hillId, bool telemark, bool fallen, bool overKPoint, bool overHSPoint, double distance );
		void AddHillRecord( int playerId );
		PlayerStatistics GetPlayerStatistics( int playerId );
		void SavePlayerStatistics(PlayerStatistics stats);
		/// <summary>
		/// The createNew overload lets the caller choose whether a new record is created when
		/// saving.
		/// </summary>
		void SavePlayerStatistics(PlayerStatistics stats, bool createNew);
		/// <summary>
		/// Adds the given amount to the player's played time.
		/// </summary>
		void UpdatePlayedTime(int playerId, int addedTime);
	}
}

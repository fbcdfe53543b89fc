/*
 * Player roster: CPU players produced by GenerateCpuPlayers, creating, fetching, saving and
 * deleting players, the current and selected players, and coin and experience bookkeeping.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces
{
	public interface IPlayersService
	{
		void GenerateCpuPlayers(int amount);
		List<IPlayer> CPUPlayers { get; }
		List<IPlayer> GetPlayers();
		bool IsNameReserved(string name);
		Player CreateNewPlayer(string name);
		IPlayer GetPlayer(int id);
		IPlayer GetPlayer(string name);
		int DeletePlayer(int id);
		/// <summary>
		/// The softDelete overload lets the caller choose a soft delete.
		/// </summary>
		int DeletePlayer(int id, bool softDelete);
		int SavePlayer(IPlayer p);
		int SavePlayer(IPlayer p, bool createNew);
		void SetCurrentPlayer(IPlayer p);
		IPlayer CurrentPlayer { get; }
		List<IPlayer> SelectedPlayers { get; }
		void SelectPlayer(Player p);
		void SelectPlayer( int playerId );
		void UnselectPlayer(Player p);
		/// <summary>
		/// Coin and experience methods come in pairs, with and without an explicit player id.
		/// </summary>
		void AddCoins(int coins);
		void AddCoins(int coins, int playerId);
		/// <summary>
		/// ConsumeCoins reports through its bool whether the coins were taken.
		/// </summary>
		bool ConsumeCoins(int coins);
		bool ConsumeCoins(int coins, int playerId);
		void AddExperiencePoints(int playerId, int points);
		void AddExperiencePoints(int points);
		/// <summary>
		/// Experience totals are queried per level, or without a level argument.
		/// </summary>
		int GetTotalExp(int level);
		int GetTotalExp();
		int GetExpToNextLevel(int level);
		int GetExpToNextLevel();
	}
}

/// <summary>
/// PlayerService will take care about persisting the player information
/// </summary>

using Vallatec.Skijumper2.Assets.Scripts.Database;
using Vallatec.Skijumper2.Assets.Scripts.Database.Repositories;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Entities.Events;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Common;
using Vallatec.Skijumper2.Assets.Scripts.Game.Events;
using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;

namespace Vallatec.Skijumper2.Assets.Scripts.Services
{
	public class PlayersService : IPlayersService
	{
		#region Variables

		/// <summary>
		/// Cache of players keyed by Id. It holds the stored, non-deleted players loaded in the
		/// constructor, plus any opponents added by GenerateCpuPlayers under negative Ids. It stays
		/// null until MapPlayers runs, and GetPlayers relies on that to decide whether to read from
		/// the repository.
		/// </summary>
		private Dictionary<int, IPlayer> playersDictionary;
		/// <summary>
		/// Players taking part in the session. It can also hold players that are no longer in
		/// playersDictionary. It is exposed live through SelectedPlayers, so outside code that
		/// edits that list edits this one.
		/// </summary>
		private List<IPlayer> selectedPlayers = new List<IPlayer>();
		private List<IPlayer> cpuPlayers = new List<IPlayer>();
		private IPlayer currentPlayer;
		private IPlayerRepository playerRepository;
		/// <summary>
		/// Set once in the constructor. When true, the CurrentPlayer getter falls back to the first
		/// cached player instead of returning null.
		/// </summary>
		private readonly bool singlePlayer;

		#endregion Variables

		#region Presets

		/// <summary>
		/// Static table of 64 rows with four columns each, whose first column counts from 1 to 64.
		/// </summary>
		public static readonly int[,] Experiences = {
			{1, 4, 0, 100 },
			{2, 5, 4, 140 },
			{3, 6, 9, 180 },
			{4, 16, 15, 240 },
			{5, 27, 31, 280 },
			{6, 38, 58, 290 },
			{7, 45, 96, 310 },
			{8, 63, 141, 360 },
			{9, 81, 204, 390 },
			{10, 109, 285, 410 },
			{11, 119, 394, 480 },
			{12, 129, 513, 510 },
			{13, 129, 642, 550 },
			{14, 139, 771, 620 },
			{15, 149, 910, 660 },
			{16, 197, 1059, 700 },
			{17, 222, 1256, 870 },
			{18, 247, 1478, 940 },
			{19, 249, 1725, 1000 },
			{20, 272, 1974, 1300 },
			{21, 295, 2246, 1400 },
			{22, 295, 2541, 1500 },
			{23, 318, 2836, 1800 },
			{24, 341, 3154, 1900 },
			{25, 365, 3495, 2100 },
			{26, 412, 3860, 2500 },
			{27, 459, 4272, 2700 },
			{28, 462, 4731, 2900 },
			{29, 512, 5193, 3400 },
			{30, 562, 5705, 3600 },
			{31, 731, 6267, 3900 },
			{32, 758, 6998, 4400 },
			{33, 785, 7756, 4700 },
			{34, 785, 8541, 5000 },
			{35, 812, 9326, 5500 },
			{36, 839, 10138, 5800 },
			{37, 855, 10977, 6000 },
			{38, 899, 11832, 6800 },
			{39, 943, 12731, 7200 },
			{40, 1223, 13674, 7600 },
			{41, 1236, 14897, 8400 },
			{42, 1249, 16133, 8800 },
			{43, 1198, 17382, 9200 },
			{44, 1211, 18580, 10000 },
			{45, 1224, 19791, 11000 },
			{46, 2014, 21015, 11000 },
			{47, 2233, 23029, 13000 },
			{48, 2452, 25262, 13000 },
			{49, 1746, 27714, 14000 },
			{50, 1796, 29460, 15000 },
			{51, 1846, 31256, 16000 },
			{52, 1677, 33102, 17000 },
			{53, 1696, 34779, 18000 },
			{54, 1715, 36475, 19000 },
			{55, 1715, 38190, 19000 },
			{56, 1734, 39905, 20000 },
			{57, 1753, 41639, 20000 },
			{58, 1761, 43392, 20000 },
			{59, 1788, 45153, 20000 },
			{60, 1815, 46941, 20000 },
			{61, 3000, 48756, 20000 },
			{62, 3000, 51756, 20000 },
			{63, 3000, 54756, 20000 },
			{64, 3000, 57756, 20000 }
		};

		/// <summary>
		/// A static list shared by every instance of the service, with 34 entries.
		/// GenerateCpuPlayers overwrites the Ids of these same objects on each call.
		/// </summary>
		public static readonly List<IPlayer> CpuPlayersList = new List<IPlayer>{
			new CpuPlayer{Name = "Thomas Morgist",CountryCode = CountryCodes.Austria, ExperienceLevel = 154},
			new CpuPlayer{Name = "Gregor Slidersauer", CountryCode = CountryCodes.Austria, ExperienceLevel = 200},
			new CpuPlayer{Name = "Andreas silverberger", CountryCode = CountryCodes.Austria, ExperienceLevel = 123 },
			new CpuPlayer{Name = "Jakob Wanda", CountryCode = CountryCodes.Czech, ExperienceLevel = 120},
			new CpuPlayer{Name = "Jaromir Shakalaka", CountryCode = CountryCodes.Czech, ExperienceLevel = 150},
			new CpuPlayer{Name = "Miroslav Couldelka", CountryCode = CountryCodes.Czech, ExperienceLevel = 190},
			new CpuPlayer{Name = "Masa Nuekainen", CountryCode = CountryCodes.Finland, ExperienceLevel = 240 },
			new CpuPlayer{Name = "Antti Kultavuori", CountryCode = CountryCodes.Finland, ExperienceLevel = 100 },
			new CpuPlayer{Name = "Timo Soininen", CountryCode = CountryCodes.Finland, ExperienceLevel = 100 },
			new CpuPlayer{Name = "Alvar Aalto", CountryCode = CountryCodes.Finland, ExperienceLevel = 150 },
			new CpuPlayer{Name = "Sebastian Ahonen", CountryCode = CountryCodes.Finland, ExperienceLevel = 220 },
			new CpuPlayer{Name = "Martin Blacksmith", CountryCode = CountryCodes.Germany, ExperienceLevel = 200},
			new CpuPlayer{Name = "Jess Weissbeer", CountryCode = CountryCodes.Germany, ExperienceLevel = 200},
			new CpuPlayer{Name = "Michael Timemann", CountryCode = CountryCodes.Germany, ExperienceLevel = 120},
			new CpuPlayer{Name = "Andy Wellbeinger", CountryCode = CountryCodes.Germany, ExperienceLevel = 179 },
			new CpuPlayer{Name = "Mattihiko Harava", CountryCode = CountryCodes.Japan, ExperienceLevel = 140 },
			new CpuPlayer{Name = "Kazyoshi Fukushima", CountryCode = CountryCodes.Japan, ExperienceLevel = 180 },
			new CpuPlayer{Name = "Ryoyb Kobashi", CountryCode = CountryCodes.Japan, ExperienceLevel = 200 },
			new CpuPlayer{Name = "Daiki Oti", CountryCode = CountryCodes.Japan, ExperienceLevel = 120 },
			new CpuPlayer{Name = "Aki Kassai", CountryCode = CountryCodes.Japan, ExperienceLevel = 180 },
			new CpuPlayer{Name = "Eva Malyzt", CountryCode = CountryCodes.Poland, ExperienceLevel = 200},
			new CpuPlayer{Name = "Camillo Stock", CountryCode = CountryCodes.Poland, ExperienceLevel = 200},
			new CpuPlayer{Name = "Peter zailah", CountryCode = CountryCodes.Poland, ExperienceLevel = 157},
			new CpuPlayer{Name = "Davido Gubackwiz", CountryCode = CountryCodes.Poland, ExperienceLevel = 190},
			new CpuPlayer{Name = "Nikolai Dessutom", CountryCode = CountryCodes.France, ExperienceLevel = 100},
			new CpuPlayer{Name = "Pete Previous", CountryCode = CountryCodes.Slovenia, ExperienceLevel = 200},
			new CpuPlayer{Name = "Bob Granjez", CountryCode = CountryCodes.Slovenia, ExperienceLevel = 100},
			new CpuPlayer{Name = "Primus Hetekka", CountryCode = CountryCodes.Slovenia, ExperienceLevel = 185},
			new CpuPlayer{Name = "Simon Asaman", CountryCode = CountryCodes.Swizerland, ExperienceLevel = 200},
			new CpuPlayer{Name = "Esplan Bradessen", CountryCode = CountryCodes.Norway, ExperienceLevel = 123},
			new CpuPlayer{Name = "Ole-einar Tandem", CountryCode = CountryCodes.Norway, ExperienceLevel = 177},
			new CpuPlayer{Name = "Daniel Forefing", CountryCode = CountryCodes.Norway, ExperienceLevel = 185},
			new CpuPlayer{Name = "Anders Starnen", CountryCode = CountryCodes.Norway, ExperienceLevel = 153},
			new CpuPlayer{Name = "Jevgeni Movkli", CountryCode = CountryCodes.Russia, ExperienceLevel = 185},
		};

		#endregion Presets

		/// <summary>
		/// The order of these steps matters. The repository must exist before GetPlayers, which
		/// reads it while the dictionary is still null. MapPlayers must fill the dictionary before
		/// SetCurrentPlayer looks players up in it.
		/// </summary>
		public PlayersService(IDatabase database, bool singlePlayer)
		{
			playerRepository = new PlayerRepository(database);
			this.singlePlayer = singlePlayer;
			List<IPlayer> players = GetPlayers();
			MapPlayers(players);
			SetCurrentPlayer();

			// From here on, every RewardReceivedEvent credits coins to whichever player is current
			// when the event arrives.
			EventManager.Instance.AddListener<RewardReceivedEvent>(OnRewardReceived);
		}

		public int SavePlayer(IPlayer p)
		{
			return SavePlayer(p, false);
		}

		public int SavePlayer(IPlayer p, bool createNew)
		{
			if (!createNew)
			{
				// A stored player saved through another object (a restored copy) takes the cached
				// one's place, so later calls work on what was saved.
				if (p != null && playersDictionary.ContainsKey(p.Id) && playersDictionary[p.Id] != p)
				{
					selectedPlayers = selectedPlayers.Select(s => s == playersDictionary[p.Id] ? p : s).ToList();
					playersDictionary[p.Id] = p;
				}
				// Saving an existing player inserts or updates it. Its result is passed straight
				// back to the caller.
				return playerRepository.Upsert(p as Player);
			}
			else
			{
				// Names are compared exactly against the cached players. A taken name returns 0
				// without touching the repository.
				if (!IsNameReserved(p.Name))
				{
					int result = playerRepository.Add((Player)p);
					// Only a result above zero counts as a successful insert. Only then is the
					// player put in the cache, replacing any entry already held under the same Id.
					if (result > 0)
					{
						if (playersDictionary.ContainsKey(p.Id))
						{
							playersDictionary[p.Id] = p;
						}
						else
						{
							playersDictionary.Add(p.Id, p);
						}
					}
					return result;
				}
				else
				{
					return 0;
				}
			}
		}

		private void SetCurrentPlayer()
		{
			// Reads the Id stored by the CurrentPlayer setter, with 0 as the default when none was
			// stored. An Id that is no longer cached yields null here.
			int p = PlayerPrefs.GetInt ("Settings_CurrentPlayer", 0);
			CurrentPlayer = GetPlayer (p);
			// When the stored Id does not resolve and exactly one player exists, that player
			// becomes current. In single-player mode the getter has already fallen back to the
			// first player by this point.
			if (CurrentPlayer == null && playersDictionary.Count == 1) {
				CurrentPlayer = playersDictionary.Values.ToList()[0];	
			}

			if (CurrentPlayer != null && !SelectedPlayers.Contains (currentPlayer)) {
				SelectedPlayers.Add (CurrentPlayer);
			}
		}

		private void MapPlayers(List<IPlayer> players)
		{
			// Dictionary.Add throws if two loaded players share an Id, so the repository's rows
			// are expected to have unique Ids.
			playersDictionary = new Dictionary<int, IPlayer>(players.Count);
			for (int i = 0; i < players.Count; i++)
			{
				playersDictionary.Add(players[i].Id, players[i]);
			}
		}

		/// <summary>
		/// Gives the first amount entries of CpuPlayersList the Ids -1, -2, ..., which no stored
		/// player has, then registers them in the dictionary.
		/// </summary>
		public void GenerateCpuPlayers(int amount)
		{
			CPUPlayers.Clear();
			int c = 0;
			// Requests above the 34 presets are capped. A zero or negative amount runs no loop and
			// Take returns an empty list. For example, amount 40 becomes 34, with Ids running from
			// -1 to -34.
			if (amount > CpuPlayersList.Count) {
				amount = CpuPlayersList.Count;
			}
			while(c < amount)
			{
				CpuPlayersList [c].Id = -1 - c;
				c++;
			}
			// Entries registered by an earlier, larger call are not removed from the dictionary
			// when a later call asks for fewer.
			CPUPlayers = CpuPlayersList.Take (amount).ToList ();
			for(int j = 0; j < CPUPlayers.Count; j++) {
				// An opponent registered by an earlier call is not added again.
				if (!playersDictionary.ContainsKey (CPUPlayers [j].Id)) {
					playersDictionary.Add (CPUPlayers [j].Id, CPUPlayers [j]);
				}
			}
		}



		public List<IPlayer> GetPlayers()
		{
			if (playersDictionary == null) {
				// This branch runs only during construction, before MapPlayers. Soft-deleted rows
				// are filtered out here, so they never enter the cache.
				return playerRepository.GetFilteredElements (c => c.IsDeleted == false).Cast<IPlayer> ().ToList ();
			}
			// Returns a new list on each call, so callers can change it without affecting the
			// cache.
			return playersDictionary.Values.ToList();
		}

		public IPlayer GetPlayer(int id)
		{
			if (playersDictionary.Keys.Contains(id))
			{
				return playersDictionary[id];
			}
			return null;
		}

		public IPlayer GetPlayer(string name)
		{
			// Returns null when no player has the name. SingleOrDefault throws
			// InvalidOperationException if more than one cached player has it.
			return playersDictionary.Values.Where(c => c.Name == name).SingleOrDefault();
		}

		public int DeletePlayer(int id)
		{
			return DeletePlayer(id, true);
		}

		public int DeletePlayer(int id, bool softDelete)
		{
			// The cast yields null for a non-Player entry as well as for an unknown Id. Both cases
			// end in the -1 return.
			Player player = GetPlayer(id) as Player;
			if (player != null)
			{
				// The player leaves the cache first. Because of that, the SavePlayer call below
				// skips its replacement check and goes straight to Upsert.
				playersDictionary.Remove(id);
				if (CurrentPlayer == player)
				{
					// The setter ignores null, so the Id kept in PlayerPrefs is left as it was. At
					// the next start it no longer resolves, because the player is gone from the
					// cache.
					CurrentPlayer = null;
				}
				if (softDelete)
				{
					// A soft delete keeps the row but flags it. The constructor's load then skips
					// it, while a hard delete removes the row through the repository.
					player.IsDeleted = true;
					return SavePlayer(player);
				}
				else
				{
					return playerRepository.Remove(player);
				}
			}
			return -1;
		}

		public void SetCurrentPlayer(IPlayer p)
		{
			if (p == null)
			{
				throw new ArgumentException("Player cannot be null");
			}
			CurrentPlayer = p;
			// The player is added to the selection once; a player already in it is not added
			// again.
			if (CurrentPlayer != null && !SelectedPlayers.Contains (currentPlayer)) {
				SelectedPlayers.Add (CurrentPlayer);
			}
		}

		public bool IsNameReserved(string name)
		{
			// This only checks cached players, which include generated opponents and leave out
			// deleted ones. The comparison is case-sensitive.
			IEnumerable<IPlayer> ps = playersDictionary.Values.Where(c => c.Name == name);
			if (ps.Count() > 0)
			{
				return true;
			}
			return false;
		}

		public Player CreateNewPlayer(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				throw new ArgumentException("Name cannot be null or empty");
			}
			if (IsNameReserved(name) == false)
			{
				Player newPlayer = new Player()
				{
					Name = name,
					Created = DateTime.Now
				};
				// This first save happens before the dictionary is touched, so the key below is
				// whatever newPlayer.Id holds after the save. The second save at the end runs
				// after the player has been selected and reported to analytics.
				SavePlayer(newPlayer);
				playersDictionary.Add(newPlayer.Id, newPlayer);
				CurrentPlayer = newPlayer;
				SelectPlayer (newPlayer);
                Analytics.CustomEvent(AnalyticsEvents.Player_Created, new Dictionary<string, object>());

				SavePlayer (newPlayer);
				return newPlayer;
			}
			else
			{
				throw new Exception("Player name " + name + " is already reserved.");
			}
		}

        public List<IPlayer> CPUPlayers
        {
            get
            {
                return cpuPlayers;
            }

            private set
            {
                cpuPlayers = value;
            }
        }

        public IPlayer CurrentPlayer
		{
			get
			{
				// In single-player mode, a missing current player is filled lazily from the first
				// cached player. Only the field is set on this path, so PlayerPrefs is not
				// updated.
				if (singlePlayer && currentPlayer == null && GetPlayers().Count > 0) {
					currentPlayer = GetPlayers()[0];
				}
				return currentPlayer;
			}
			private set
			{
				// PlayerPrefs is written only when the value changes and is not null.
				if (value != currentPlayer)
				{
					currentPlayer = value;
					if (currentPlayer != null)
					{
						PlayerPrefs.SetInt ("Settings_CurrentPlayer", currentPlayer.Id);
					}
				}
			}
		}

		public List<IPlayer> SelectedPlayers 
		{
			get{
				return selectedPlayers;
			}
		}

		public void SelectPlayer(Player p)
		{
			if (!selectedPlayers.Contains(p))
			{
				selectedPlayers.Add(p);
			}
		}

		public void SelectPlayer(int playerId)
		{
			// The check is by Id, so a different object carrying an Id already in the selection is
			// not added.
			if (selectedPlayers.Where (c => c.Id == playerId).Count () == 0) {
				IPlayer player = GetPlayer (playerId);
				selectedPlayers.Add (player);
			}
		}

		public void UnselectPlayer(Player p)
		{
			if (selectedPlayers.Contains(p))
			{
				selectedPlayers.Remove(p);
			}
		}

		private void OnRewardReceived(RewardReceivedEvent e)
		{
			// The analytics snapshot is taken before AddCoins, so CoinsBefore is the old balance
			// and CoinsTotal is the predicted new one. CurrentPlayer must be non-null here.
			Analytics.CustomEvent(AnalyticsEvents.CoinsRewarded, new Dictionary<string, object>
			{
				{ "PlayerId", CurrentPlayer.Id },
				{ "PlayerLevel", CurrentPlayer.ExperienceLevel },
				{ "CoinsBefore", CurrentPlayer.Coins },
				{ "CoinsReward", e.Coins },
				{ "CoinsTotal", CurrentPlayer.Coins + e.Coins },
			});
			AddCoins(e.Coins);
		}

		public void AddCoins(int coins)
		{
			AddCoins(coins, CurrentPlayer.Id);
		}

		public void AddCoins(int coins, int playerId)
		{
			// An Id missing from the cache throws KeyNotFoundException from the indexer. The event
			// is raised only after the save, so listeners see the updated balance.
			playersDictionary[playerId].Coins += coins;
			SavePlayer(playersDictionary[playerId]);
			EventManager.Instance.Raise(new PlayerCoinsUpdatedEvent());
		}

		public bool ConsumeCoins(int coins)
		{
			return ConsumeCoins(coins, CurrentPlayer.Id);
		}

		public bool ConsumeCoins(int coins, int playerId)
		{
			var player = playersDictionary[playerId];
			int playerCoins = player.Coins;
			// A balance below the cost returns false and changes nothing. For example, 100 coins
			// with a cost of 150 leaves the balance at 100.
			if (playerCoins >= coins)
			{
				// Coins are deducted only when the stored Checksum equals the player's current
				// hash code. With 100 coins and a cost of 30, a match saves 70 and returns true. A
				// mismatch logs both values, sends an analytics event and returns false.
				if (player.Checksum == player.GetHashCode())
				{
					playersDictionary[playerId].Coins = playerCoins - coins;
					SavePlayer(playersDictionary[playerId]);
					return true;
				}
				else
				{
                    Analytics.CustomEvent(AnalyticsEvents.Player_Cheat, new Dictionary<string, object>());
					Debug.LogError("Invalid checksum, cheating?" + player.Checksum + " != " + player.GetHashCode());
				}
			}
			return false;
		}


		public void AddExperiencePoints(int playerId, int points)
		{
			var player = GetPlayer(playerId);
			// At most one level is gained per call, and the surplus carries over. For example,
			// level 1 with 40 points plus 20 reaches the threshold GetExpToNextLevel(1) = 50 at
			// 60, giving level 2 with 10 points. A surplus larger than the next threshold is kept
			// as points.
			if (GetExpToNextLevel(player.ExperienceLevel) <= player.ExperiencePoints+points)
			{
				int expDif = GetExpToNextLevel(player.ExperienceLevel);
				int newPoints = player.ExperiencePoints + points;
				newPoints -= expDif;
				player.ExperienceLevel++;
				player.ExperiencePoints = newPoints;

				EventManager.Instance.Raise(new ExperienceLevelAchievedEvent(player.ExperienceLevel));
				Analytics.CustomEvent(AnalyticsEvents.Player_ExperienceLevelAchieved, new Dictionary<string, object>
				{
					{ "PlayerId",  player.Id },
					{ "ExperienceLevel", player.ExperienceLevel },
					{ "ExperiencePoints", player.ExperiencePoints }
				});

			}
			else
			{
				// Below the threshold the points simply accumulate and no event is raised.
				player.ExperiencePoints = player.ExperiencePoints + points;
			}
			// Both branches end in a save, so the cached object and the stored row stay in step.
			SavePlayer(player);
		}

		public void AddExperiencePoints(int points)
		{
			AddExperiencePoints(CurrentPlayer.Id, points);
		}

		public int GetTotalExp(int level)
		{
			// The cost rises in tiers. Level 1 costs 30. Levels up to 200 cost 50 per level past
			// the first, so level 5 gives 200. Levels 201 to 299 add 500 each, so level 250 gives
			// 25000 + 10000 - 500 = 34500. From 300 on, 1000 each on top of a 60000 base, so level
			// 301 gives 61000.
			if (level == 1)
			{
				return 30;
			}
			else if (level <= 200)
			{
				return 50 * (level - 1);
			}
			else if (level <= 299)
			{
				return 500 * (level - 200) + (200 * 50) - 500;
			}
			else
			{
				return 1000 * (level - 300) + (200 * 50) + (100 * 500);
			}
		}

		public int GetTotalExp()
		{
			return GetTotalExp(CurrentPlayer.ExperienceLevel);
		}

		public int GetExpToNextLevel(int level)
		{
			// The amount needed to leave a level is the total for the level above it. Level 1
			// needs 50 and level 4 needs 200.
			return GetTotalExp(level + 1);
		}

		public int GetExpToNextLevel()
		{
			return GetExpToNextLevel(CurrentPlayer.ExperienceLevel);
		}
	}
}

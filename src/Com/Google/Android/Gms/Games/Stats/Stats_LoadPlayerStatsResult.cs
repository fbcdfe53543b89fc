/*
 * Extends the status-bearing result with access to the loaded player statistics.
 */
namespace Com.Google.Android.Gms.Games.Stats {
public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result {
	PlayerStats getPlayerStats();
}
}

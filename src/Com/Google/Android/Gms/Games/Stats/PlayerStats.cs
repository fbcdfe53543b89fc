/*
 * Declares read-only player statistics: session counts and lengths, purchases, days since last
 * play, and float percentile and probability estimates.
 */
namespace Com.Google.Android.Gms.Games.Stats {
public interface PlayerStats {
	float getAverageSessionLength();
	float getChurnProbability();
	int getDaysSinceLastPlayed();
	int getNumberOfPurchases();
	int getNumberOfSessions();
	float getSessionPercentile();
	float getSpendPercentile();
	float getSpendProbability();
	float getHighSpenderProbability();
	float getTotalSpendNext28Days();
}
}

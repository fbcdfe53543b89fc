/// <summary>
/// Holds string constants for ten leaderboards and eighteen achievements, listed in no particular
/// grouping. Leaderboard constants are named after a hill or competition, and achievement constants
/// cover jump counts, style scores, levels reached, hill unlocks and the tutorial. Several
/// achievements come as a 100 tier and a 1000 tier of the same count: landed jumps, practice jumps,
/// telemark landings, and jumps past the K point and the HS point. Because these are const fields,
/// code that reads them takes the value at compile time, so that code must be rebuilt after a value
/// changes.
/// </summary>
public static class GPGSIds {
    public const string leaderboard_bischofshofen = "LEADERBOARD_BISCHOFSHOFEN_ID";
    public const string leaderboard_oberstdorf = "LEADERBOARD_OBERSTDORF_ID";
    public const string leaderboard_paimio = "LEADERBOARD_PAIMIO_ID";
    public const string leaderboard_four_hills = "LEADERBOARD_FOUR_HILLS_ID";
    public const string achievement_1000_landed_jumps = "ACHIEVEMENT_1000_LANDED_JUMPS_ID";
    public const string achievement_four_hills_tournament_unlocked = "ACHIEVEMENT_FOUR_HILLS_TOURNAMENT_UNLOCKED_ID";
    public const string achievement_style_20_points = "ACHIEVEMENT_STYLE_20_POINTS_ID";
    public const string leaderboard_planica = "LEADERBOARD_PLANICA_ID";
    public const string achievement_100_jumps_over_kpoint = "ACHIEVEMENT_100_JUMPS_OVER_KPOINT_ID";
    public const string achievement_1000_telemark_landings = "ACHIEVEMENT_1000_TELEMARK_LANDINGS_ID";
    public const string achievement_10_level_achieved = "ACHIEVEMENT_10_LEVEL_ACHIEVED_ID";
    public const string leaderboard_garmishpartenkirchen = "LEADERBOARD_GARMISHPARTENKIRCHEN_ID";
    public const string leaderboard_pyeon_chang_k125 = "LEADERBOARD_PYEON_CHANG_K125_ID";
    public const string leaderboard_ruka = "LEADERBOARD_RUKA_ID";
    public const string achievement_unlock_ten_hills = "ACHIEVEMENT_UNLOCK_TEN_HILLS_ID";
    public const string leaderboard_innsbruck = "LEADERBOARD_INNSBRUCK_ID";
    public const string achievement_100_jumps_over_hspoint = "ACHIEVEMENT_100_JUMPS_OVER_HSPOINT_ID";
    public const string achievement_1000_practice_jumps = "ACHIEVEMENT_1000_PRACTICE_JUMPS_ID";
    public const string achievement_unlock_five_hills = "ACHIEVEMENT_UNLOCK_FIVE_HILLS_ID";
    public const string leaderboard_pyeong_chang_k98 = "LEADERBOARD_PYEONG_CHANG_K98_ID";
    public const string achievement_100_landed_jumps = "ACHIEVEMENT_100_LANDED_JUMPS_ID";
    public const string achievement_100_practice_jumps = "ACHIEVEMENT_100_PRACTICE_JUMPS_ID";
    public const string achievement_1000_jumps_over_hspoint = "ACHIEVEMENT_1000_JUMPS_OVER_HSPOINT_ID";
    public const string achievement_50_level_achieved = "ACHIEVEMENT_50_LEVEL_ACHIEVED_ID";
    public const string achievement_1000_jumps_over_kpoint = "ACHIEVEMENT_1000_JUMPS_OVER_KPOINT_ID";
    public const string achievement_100_telemark_landings = "ACHIEVEMENT_100_TELEMARK_LANDINGS_ID";
    public const string achievement_five_times_20_points = "ACHIEVEMENT_FIVE_TIMES_20_POINTS_ID";
    public const string achievement_tutorial_watched = "ACHIEVEMENT_TUTORIAL_WATCHED_ID";
}

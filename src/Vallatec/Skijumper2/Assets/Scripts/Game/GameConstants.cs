/*
 * Holds values shared across the game: file and folder names, jump and zoom tuning, PlayerPrefs
 * key strings, links, ad settings, unit conversion factors and experience rewards. The const
 * members are fixed at compile time and copied into the code that uses them. The static fields
 * without const or readonly can be reassigned at runtime, and any later reader sees the change.
 * UnityEngine is imported for Mathf.Deg2Rad.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
public static class GameConstants
{   
    public const string DatabaseName                = "Skijumper2.sqlite";
    
	public const string ReplayPath                  = "Replays";
    public const string ScreenshotPath              = "Screenshots";

	/// <summary>
	/// Extensions include the leading dot, so they append straight onto a base name; for example,
	/// "jump" plus ReplayExt gives "jump.rep".
	/// </summary>
	public const string ReplayExt                   = ".rep";
	public const string ReplayZipExt                = ".zip";

	public const string SkijumperSave               = "Skijumper2Save";
	public const string ErrorsLog                   = "Errors.log";
	public const string DebugLog                    = "Debug.log";

	public const int JumpForce                      = 38;
	public const int Agility                        = 10;
    /// <summary>
    /// Zoom is meant to stay between these bounds, 1 to 12, so MinZoom has to stay below MaxZoom.
    /// </summary>
    public const float MinZoom                      = 1.0f;
    public const float MaxZoom                      = 12.0f;

	// Playerpref keys
	public const string Settings_Language           = "Settings_Language";
	public const string Settings_CurrentPlayer      = "Settings_CurrentPlayer";
	public const string Settings_PracticeHills      = "Settings_PracticeHills";
	public const string Settings_ShowHillPreview    = "Settings_ShowHillPreview";
	public const string Settings_ShowPreviousJump   = "Settings_ShowPreviousJump";
	public const string Settings_ShowWorldRecord    = "Settings_ShowWorldRecord";
	public const string Settings_WarmupRound        = "Settings_WarmupRound";
	public const string Settings_Volume             = "Settings_Volume";
    public const string Settings_UseAccelerator     = "Settings_UseAccelerator";
	public const string Settings_ColorSkiLeft       = "Settings_ColorSkiLeft";
	public const string Settings_ColorSkiRight      = "Settings_ColorSkiRight";
	public const string Settings_ColorHelmet        = "Settings_ColorHelmet";
	public const string Settings_ColorGoggles       = "Settings_ColorGoggles";
	public const string Settings_ColorGogglesString = "Settings_ColorGogglesString";
	public const string Settings_ColorTorso         = "Settings_ColorTorso";
	public const string Settings_ColorHand          = "Settings_ColorHand";
	public const string Settings_ColorLeg           = "Settings_ColorLeg";
	public const string Settings_ColorBoot          = "Settings_ColorBoot";

	// Control customization related playerpref keys
	public const string Settings_MinSwipeDistance       = "Settings_MinSwipeDistance";
	public const string Settings_MaxSwipeTime           = "Settings_MaxSwipeTime";
	public const string Settings_PerspectiveZoomSpeed   = "Settings_PerspectiveZoomSpeed";

	public const string Settings_OrthographicZoomSpeed  = "Settings_OrthographicZoomSpeed";

	public const string Settings_TutorialChecked 		= "Settings_TutorialChecked";
		
	/// <summary>
	/// Uses a Timer_ prefix rather than Settings_, which keeps this stored time apart from the user
	/// setting keys.
	/// </summary>
	public const string Timer_AdShownTime               = "Timer_AdShownTime";

    // Media-url's
	public const string UrlFacebook                     = "http://www.facebook.com";
	public const string UrlTwitter                      = "http://www.twitter.com";
	public const string UrlYoutube                      = "http://www.youtube.com";
	public const string UrlVallatec                     = "http://www.studio.example";

    // UnityAds
	public const string gameId                          = "YOUR_UNITY_ADS_GAME_ID";
	/// <summary>
	/// Static rather than const, so it can be switched at runtime, and internal keeps it within
	/// this assembly.
	/// </summary>
	internal static bool enableTestMode 			    = false; 

    // Other	
	const string STORAGE_PERMISSION					= "android.permission.STORAGE";
	/// <summary>
	/// Unlike the constants above, these are mutable static fields, so a change by any code lasts
	/// for the rest of the session.
	/// </summary>
	public static float DistanceMultiplyer          = 0.5f;
	public static float SpeedMultiplyer             = 2.16f;
	/// <summary>
	/// Converts metres per second to kilometres per hour; for example, 20 m/s * 3.6 = 72 km/h.
	/// </summary>
	public static float MsToKmh                     = 3.6f;
	/// <summary>
	/// Equal to Mathf.Deg2Rad, so 180 degrees times this gives pi radians.
	/// </summary>
	public static float DegreeToRadianMultiplicator = Mathf.Deg2Rad;

	/// <summary>
	/// Experience awarded per event, rising from a single jump (1) to a hill podium (2), a hill win
	/// (3), a cup podium (5) and a cup win (10).
	/// </summary>
	public static int JumpExperience                = 1;
	public static int HillPodiumExperience          = 2;
	public static int HillWinnerExperience          = 3;
	public static int CupPodiumExperience           = 5;
	public static int CupWinnerExperiance           = 10;

    public static int GPGMultiplyer                 = 100;
    /// <summary>
    /// Bounds on the reward multiplier, from 10 up to 100.
    /// </summary>
    internal static int RewardMaxMultiplyer         = 100;
    internal static int RewardMinMultiplyer         = 10;

    /// <summary>
    /// A whole number of days, 7 here.
    /// </summary>
    internal static int GameEventDaysThreshold      = 7;



}
}

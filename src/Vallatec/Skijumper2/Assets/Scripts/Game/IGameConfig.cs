using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// Build profile switches (GameConfigDebug is the one profile).
    /// </summary>
    public interface IGameConfig
    {
        BuildConfig CurrentBuildConfig { get; }
        bool ExceptionLoggingAllowed { get; }
        string ExceptionLoggingApiKey { get; }
        bool ExceptionLoggingEnabled { get; }
        List<BuildConfig> ExceptionLoggingBuildConfigs { get; }
        bool DisplayMemoryUsageAllowed { get; }
        bool DisplayMemoryUsageEnabled { get; }
        List<BuildConfig> DisplayMemoryUsageBuildConfigs { get; }
        bool PlayGamesDebugLogsEnabled { get; }
    }
}

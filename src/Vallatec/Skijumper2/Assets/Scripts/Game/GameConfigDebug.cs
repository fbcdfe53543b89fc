/*
 * Supplies a fixed IGameConfig for debug builds, where the build config always reports Debug and
 * every boolean flag returns true, so nothing here depends on runtime state.
 */
using System.Collections.Generic;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
	public class GameConfigDebug : IGameConfig
    {
        public GameConfigDebug()
        {
        }

        public BuildConfig CurrentBuildConfig 
        { 
            get { return BuildConfig.Debug; } 
        }

        public bool ExceptionLoggingAllowed 
        { 
            get { return true; } 
        }

        public string ExceptionLoggingApiKey 
        { 
            get { return string.Empty; }
        }

        public bool ExceptionLoggingEnabled 
        { 
            get { return true; } 
        }

        /// <summary>
        /// Reading this getter always throws NotSupportedException, so code using this config must
        /// go by the fixed boolean flags, not a per-build list.
        /// </summary>
        public List<BuildConfig> ExceptionLoggingBuildConfigs
        {
            get { throw new System.NotSupportedException(); }
        }

        public bool DisplayMemoryUsageAllowed 
        { 
            get { return true; } 
        }

        public bool DisplayMemoryUsageEnabled
        { 
            get { return true; } 
        }

        public List<BuildConfig> DisplayMemoryUsageBuildConfigs
        {
            // Throws in the same way as ExceptionLoggingBuildConfigs.
            get { throw new System.NotSupportedException(); }
        }

        public bool PlayGamesDebugLogsEnabled 
        { 
            get { return true; } 
        }
    }
}

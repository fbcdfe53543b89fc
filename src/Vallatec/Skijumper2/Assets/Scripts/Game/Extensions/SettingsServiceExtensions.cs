using Vallatec.Skijumper2.Assets.Scripts.Services.Interfaces;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Extensions
{
    public static class SettingsServiceExtensions
    {
        /// <summary>
        /// GameProgressSettings copies the other settings itself, but sets these four to true.
        /// </summary>
        public static GameProgressSettings ToGameProgressSettings(this ISettingsService settings)
        {
            return new GameProgressSettings
            {
                WarmUpRound = settings.WarmUpRound,
                ShowHillPreview = settings.ShowHillPreview,
                ShowPreviousJump = settings.ShowPreviousJump,
                ShowWorldRecord = settings.ShowWorldRecord
            };
        }
    }
}

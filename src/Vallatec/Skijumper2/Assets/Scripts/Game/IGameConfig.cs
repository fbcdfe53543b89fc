namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// Build profile switches (GameConfigDebug is the one profile).
    /// </summary>
    public interface IGameConfig
    {
        bool PlayGamesDebugLogsEnabled { get; }
    }
}

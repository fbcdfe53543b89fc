/*
 * Reads or writes a whole replay to a named file.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    public interface IReplayBitPacker
    {
        IGameReplay Read(string filename);
        void Write(string filename, IGameReplay replay);
    }
}

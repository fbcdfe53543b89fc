/*
 * Internal struct holding four 16-bit fields, one of them readonly.
 */
using BitPackerTools;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    struct ButtonRec
    {
        readonly ushort rleData;
        ushort rlPos;
        ushort dataLen;
        ushort currentRun;
    }
}

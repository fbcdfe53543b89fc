namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    /// <summary>
    /// A computer-run opponent; never stored.
    /// </summary>
    public class CpuPlayer : Player
    {
    }
}

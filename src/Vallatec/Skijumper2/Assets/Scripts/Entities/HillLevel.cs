/*
 * Ranks hill sizes from mini to ski flying, with None at minus one.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    public enum HillLevel
    {
        None = -1,
        Mini = 0,
        Small = 1,
        Normal = 2,
        Large = 3,
        SkiFlyingHill = 4
    };
}

/*
 * Numbers rounds from warm-up to three, with tutorial at 99 and practice at 100.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    public enum Round
    {
        WarmUp = 0,
        Round1 = 1,
        Round2 = 2,
        Round3 = 3,
        Tutorial = 99,
        Practice = 100        
    }
}

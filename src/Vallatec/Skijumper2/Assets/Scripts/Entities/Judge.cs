/*
 * Names five judges and holds scoring constants: maxima for landing, sliding and flying, and
 * amounts tied to hand or bottom touches, squats and two-footed landings.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Entities
{
    public enum Judge
    {
        A,
        B,
        C,
        D,
        E
    }

    public static class JudgeConstants
    {
        /*
         * Maximum scoring points
         */
        public const double MAX_LANDING = 5;
        public const double MAX_SLIDING = 7;
        public const double HAND_TOUCH_SLIDING = 3;
        public const double BOTTOM_TOUCH_SLIDING = 2;
        public const double HAS_SQUAT = 1.5;
        public const double MAX_FLYING = 5;
        public const double BOTH_FEET_LANDING = 2;
    }
}

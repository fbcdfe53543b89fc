/*
 * Holds one writable static jump angle, 180 by default.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper
{
    public static class SkijumperConstants
    {
        public static float JumpAngle = 180f;
    }
}

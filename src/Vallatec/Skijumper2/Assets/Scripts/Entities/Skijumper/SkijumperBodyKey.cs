/*
 * Keys a jumper's twelve body parts, zero to eleven: head, torso, then left and right arms,
 * thighs, legs, boots and skis.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper
{
    public enum SkijumperBodyKey
    {
        Head = 0x00,
        Torso = 0x01,
        LeftArm = 0x02,
        RightArm = 0x03,
        LeftThight = 0x04,
        RightThight = 0x05,
        LeftLeg = 0x06,
        RightLeg = 0x07,
        LeftBoot = 0x08,
        RightBoot = 0x09,
        LeftSki = 0x0A,
        RightSki = 0x0B
    }
}

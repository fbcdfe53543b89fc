/*
 * Indexes nine colorable jumper parts, zero to eight, from skis and helmet to boots.
 */
namespace Vallatec.Skijumper2.Assets.Scripts.Entities.Skijumper
{
    public enum SkijumperColor
    {
        SkiLeft = 0x0,
        SkiRight = 0x1,
        Helmet = 0x2,
        Goggles = 0x3,
        GogglesString = 0x4,
        Torso = 0x5,
        Hand = 0x6,
        Leg = 0x7,
        Boot = 0x8
    };
}

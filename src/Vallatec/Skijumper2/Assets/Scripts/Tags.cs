/*
 * String constants for tag names, one per tag; each value must equal the tag as set up in Unity's
 * tag manager letter for letter, since lookups by tag and CompareTag match the exact string.
 */
namespace Vallatec.Skijumper2.Assets.Scripts
{
    /// <summary>
    /// The tag names that the scenes give their objects.
    /// </summary>
    public static class Tags
    {
        public const string Hill = "Hill";
        public const string Landing = "Landing";
        public const string MainCamera = "MainCamera";
        public const string Player = "Player";
        public const string PlayerShadow = "PlayerShadow";
        public const string Head = "Head";
        public const string Torso = "Torso";
        public const string Thight_Left = "Thight_Left";
        public const string Thight_Right = "Thight_Right";
        public const string Boot_Left = "Boot_Left";
        public const string Boot_Right = "Boot_Right";
    }
}

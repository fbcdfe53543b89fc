using Vallatec.Skijumper2.Assets.Scripts.States;

namespace Skijumper2.Host
{
    public static partial class MainMenuScene
    {
        private static void BuildAds()
        {
            State<AdsState>("Ads", out _);
        }
    }
}

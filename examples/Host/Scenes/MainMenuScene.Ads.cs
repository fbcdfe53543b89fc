using Vallatec.Skijumper2.Assets.Scripts.States;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class MainMenuScene
    {
        // AdButton shows an ad once its cooldown has passed; its label counts down.
        private static void BuildAds()
        {
            State<AdsState>("Ads", out var canvas);
            Text("AdsTitle", canvas, "Ads");
            var timer = Button("AdButton", canvas, "").gameObject.AddComponent<ButtonAdTimer>();
            timer.AdCanvas = canvas.GetComponent<UnityEngine.Canvas>();
        }
    }
}

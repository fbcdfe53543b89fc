/*
 * Builds the Credits state's canvas: a title, a one-line text and a back button wired to the
 * CreditsState's Menu handler.
 */
using Vallatec.Skijumper2.Assets.Scripts.States;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class MainMenuScene
    {
        private static void BuildCredits()
        {
            var credits = State<CreditsState>("Credits", out var canvas);
            Text("CreditsTitle", canvas, "Credits");
            Text("CreditsText", canvas, "Skijumper2");
            Button("CreditsBackButton", canvas, "Back", credits.Menu);
        }
    }
}

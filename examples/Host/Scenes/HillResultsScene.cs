using UnityEngine;
using UnityEngine.EventSystems;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    // The HillResults scene, loaded after an event's scoring round: "Hill X of Y", the hill's details and the
    // event's standings (no prizes here).
    public static class HillResultsScene
    {
        public static void Build()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var canvas = Canvas("HillResultsCanvas").transform;
            var results = Node("HillResults", canvas).AddComponent<HillResults>();
            results.hillOutofXText = Text("HillOutOfX", results.transform);
            results.modalPanel = BuildDialog();
            results.fadeToWhiteAnimator = Fade("FadeToWhite", canvas);
            Fill(Node("HillDetails", canvas).AddComponent<HillDetails>());
            Standings(canvas);
            Button("NextHillButton", canvas, "Next", results.NextHill);
            Button("HillLeaderboardButton", canvas, "Hill leaderboard", results.ShowLeaderboard);
            results.MainMenu = Button("MainMenuButton", canvas, "Main menu", results.ConfirmExitToMainMenu);
        }

        // The event's name and standings (the table Standings), and the event's leaderboard button, which
        // TableEventResults hides when the event has no leaderboard.
        internal static TableEventResults Standings(Transform canvas)
        {
            var title = Text("EventName", canvas);
            var panel = Panel("Results", canvas);
            var standings = Node("Standings", panel.transform).AddComponent<TableEventResults>();
            standings.ResultsPanel = panel;
            standings.TitleText = title;
            standings.LeaderboardButton = Button("EventLeaderboardButton", canvas, "Event leaderboard", standings.ShowLeaderboard);
            return standings;
        }
    }
}

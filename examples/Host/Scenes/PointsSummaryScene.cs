using UnityEngine;
using UnityEngine.EventSystems;
using Vallatec.Skijumper2.Assets.Scripts.States;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    // The PointsSummary scene, loaded after an event's last hill: the standings with prizes (a podium place
    // pays and the coach says so), every jump's points, the player's HUD and the summary's buttons.
    public static class PointsSummaryScene
    {
        public static void Build()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            State<PointsSummaryState>("PointsSummary", out var canvas);

            // The HUD hides its own canvas until the coins change.
            var hud = Fill(Node("PlayerHUD", Canvas("PlayerHUDCanvas", canvas).transform).AddComponent<PlayerHUD>());
            hud.PlayerInfoButton.gameObject.SetActive(false);

            var standings = HillResultsScene.Standings(canvas);
            standings.showPrize = true;
            standings.CoachPanel = Panel("Coach", canvas);
            standings.CoachText = Text("CoachText", standings.CoachPanel.transform);
            Button("HideCoachButton", standings.CoachPanel.transform, "OK", standings.HideCoach);
            standings.CoachPanel.SetActive(false);
            standings.fadeToWhiteAnimator = Fade("FadeToWhite", canvas);
            Node("Points", canvas).AddComponent<PointsSummaryList>();
            Button("ReplayEventButton", canvas, "Replay event", standings.ReplayEvent);
            Button("NextButton", canvas, "Next", standings.LoadNextLevel);
            Button("QuitEventButton", canvas, "Quit", standings.QuitEvent);
        }
    }
}

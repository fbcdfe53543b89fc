using UnityEngine;
using UnityEngine.EventSystems;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    // The MainMenu scene: GameManager, the event system, the dialog the screens share, and one state a screen,
    // each with its canvas. A screen is built in its own file MainMenuScene.<State>.cs and listed once in Build.
    public static partial class MainMenuScene
    {
        // The scene's one dialog (UI.ModalPanel), built before the screens.
        internal static ModalPanel Dialog { get; private set; }

        public static void Build()
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            Dialog = BuildDialog();

            // The screens, one line each.
            BuildMainMenu();
            BuildHills();
            BuildCredits();
            BuildAds();
            BuildReward();
            BuildPlayerInfo();
            BuildGameMode();
            BuildHillRecords();
            BuildHillSelect();
            BuildReplays();
            BuildReplayPlayer();
        }
    }
}

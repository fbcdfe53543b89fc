using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.Game.Replay;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class HillScene
    {
        // The replay panel's controls: ReplayPlayButton (play or pause), ReplayRewindButton, ReplayForwardButton,
        // ReplaySlowButton (slow or pause); ReplayTime shows the clock. Escape leaves for the Replays screen.
        // A replay's scene starts without the jump's own buttons and the tutorial, which only other modes show.
        private static void BuildReplayControls(Gameplay gameplay)
        {
            if (GameManager.Instance().GameType == GameType.Replay)
            {
                foreach (var button in new[] { gameplay.tapToStartButton, gameplay.tapToContinueButton, gameplay.skipToNextLevelButton, gameplay.pauseButton })
                {
                    button.gameObject.SetActive(false);
                }
                gameplay.SavePanel.SetActive(false);
                gameplay.Tutorial.gameObject.SetActive(false);
            }
            var panel = gameplay.ReplayPanel.AddComponent<ReplayControlPanel>();
            panel.playButton = ToggleButton("ReplayPlayButton", panel.transform, "Play", panel.PlayReplay);
            Button("ReplayRewindButton", panel.transform, "Rewind", panel.RewindReplay);
            Button("ReplayForwardButton", panel.transform, "Forward", panel.ForwardReplay);
            panel.slowForwardButton = ToggleButton("ReplaySlowButton", panel.transform, "Slow", panel.SlowForwardReplay);
        }
    }
}

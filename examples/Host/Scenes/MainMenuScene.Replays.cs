using Vallatec.Skijumper2.Assets.Scripts.States;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class MainMenuScene
    {
        // The replay files in the table Replays (headers Replays.File, Replays.Created, Replays.Size; rows
        // Replays.1, ...); a selected row shows ReplayPlayButton and ReplayDeleteButton (asks in the dialog).
        // The state and its table sit inside the canvas, so the table hides with the screen.
        private static void BuildReplays()
        {
            var canvas = Canvas("ReplaysCanvas");
            var replays = Node("Replays", canvas.transform).AddComponent<ReplaysState>();
            replays.canvas = canvas;
            replays.modalPanel = Dialog;
            Text("ReplaysTitle", canvas.transform, "Replays");
            replays.playButton = Button("ReplayPlayButton", canvas.transform, "Play", replays.PlayReplay);
            replays.deleteButton = Button("ReplayDeleteButton", canvas.transform, "Delete", replays.DeleteReplay);
            Button("ReplaysBackButton", canvas.transform, "Back", replays.Menu);
            replays.fadeToWhiteAnimator = Fade("ReplaysFade", canvas.transform);
        }

        // Loads the replay picked on the Replays screen into its hill's scene.
        private static void BuildReplayPlayer()
        {
            var player = State<ReplayPlayerState>("ReplayPlayer", out var canvas);
            Text("ReplayLoading", canvas, "Loading replay");
            player.fadeToWhiteAnimator = Fade("ReplayPlayerFade", canvas);
        }
    }
}

/*
 * Starts playback of the replay chosen in the replays screen by loading the scene of the hill that
 * replay names. If the file cannot be read as a skijumper replay, it goes back to the replays
 * screen.
 */
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.States
{
    public class ReplayPlayerState : AbstractState
    {
        [Header("Animator")]
        public Animator fadeToWhiteAnimator;

        public Canvas canvas;

        private Hill hillReference;

        public override void Enter(AbstractState from)
        {
            canvas.gameObject.SetActive(true);
            fadeToWhiteAnimator.gameObject.SetActive(false);

            // The previous state is expected to be ReplaysState, whose SelectedFile names the
            // replay to load.
            ReplaysState rs = from as ReplaysState;

            // The as-cast gives null when the loaded object is not a SkijumperReplay or is null,
            // and either case leads to the else branch.
            Entities.Skijumper.SkijumperReplay replayFile = GameManager.Instance().ReplayService.LoadReplay(rs.SelectedFile.Name) as Entities.Skijumper.SkijumperReplay;

            if (replayFile != null)
            {
                hillReference = GameManager.Instance().HillService.GetHill(replayFile.Hill);
                GameManager.Instance().GameType = GameType.Replay;
                // GameType and CurrentReplay are set before the scene load starts, so they are in
                // place when the hill scene begins.
                GameManager.Instance().ReplayService.CurrentReplay = replayFile;
                // set back timescale
                Time.timeScale = 1.0f;
                GameManager.Instance().LoadSceneAsync(hillReference.SceneName);
            }
            else
            {
                Debug.Log("Something went wrong");
                // On failure the game returns to the replay list state.
                GameManager.Instance().SwitchState("Replays");
            }
        }

        public override void Exit(AbstractState to)
        {
            canvas.gameObject.SetActive(false);
        }

        public override string GetName()
        {
            return "ReplayPlayer";
        }

        /// <summary>
        /// No per-frame work; this state only starts the scene load.
        /// </summary>
        public override void Tick()
        {
        }

    }
}

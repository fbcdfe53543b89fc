/*
 * Unity UI controller that forwards play, pause, rewind, forward and slow-forward presses to
 * GameManager's ReplayService. It keeps two flags recording whether normal play or slow forward is
 * active, and those flags decide which button images ChangeButtonImages toggles.
 */
using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Replay
{
    public class ReplayControlPanel : MonoBehaviour
    {
        public ButtonImage playButton;
        public ButtonImage slowForwardButton;
        private bool playingReplay;
        private bool slowForward;

        /// <summary>
        /// Each press toggles: when not playing it starts playback, otherwise it pauses, and the
        /// pause branch leaves the button images untouched.
        /// </summary>
        public void PlayReplay()
        {
            if (!playingReplay)
            {
                ChangeButtonImages();
                playingReplay = true;
                slowForward = false;
                GameManager.Instance().ReplayService.Play();
            }
            else
            {
                GameManager.Instance().ReplayService.Pause();
                playingReplay = false;
                slowForward = false;
            }
        }

        public void RewindReplay()
        {
            GameManager.Instance().ReplayService.Rewind();
            ChangeButtonImages();
            playingReplay = false;
            slowForward = false;
        }

        public void ForwardReplay()
        {
            GameManager.Instance().ReplayService.Forward();
            ChangeButtonImages();
            playingReplay = false;
            slowForward = false;
        }

        public void SlowForwardReplay()
        {
            // A second press pauses but leaves playingReplay alone, since it is already false.
            if (!slowForward)
            {
                GameManager.Instance().ReplayService.SlowForward();
                ChangeButtonImages();
                playingReplay = false;
                slowForward = true;
            }
            else
            {
                GameManager.Instance().ReplayService.Pause();
                slowForward = false;
            }
        }

        /// <summary>
        /// Reads the flags before the caller updates them, so it toggles the button of the mode
        /// being left: with slow forward active, pressing play changes only slowForwardButton.
        /// </summary>
        private void ChangeButtonImages()
        {
            if (playingReplay)
            {
                playButton.ChangeImageOrColor();
            }

            if (slowForward)
            {
                slowForwardButton.ChangeImageOrColor();
            }
        }
    }
}

/*
 * Holds the sprite references for the replay, stop, play, rewind and fast-forward icons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI {
    public class ReplayControls : MonoBehaviour {
        public Sprite ReplayIcon;
        public Sprite StopIcon;
        public Sprite PlayIcon;
        public Sprite RewindIcon;
        public Sprite FastForwardIcon;

        private void Start() {
        }
    }
}

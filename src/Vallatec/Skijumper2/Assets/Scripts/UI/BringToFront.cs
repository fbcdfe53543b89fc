/*
 * Moves its object to the last sibling whenever enabled, drawing it above its siblings.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.UI {
    public class BringToFront : MonoBehaviour {
        void OnEnable() {
            transform.SetAsLastSibling();
        }
    }
}

/*
 * On the first nonzero vertical input, selects the configured object through the event system.
 * Disabling clears the flag, so it selects again after re-enabling.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Vallatec.Skijumper2.Assets.Scripts.UI {
    public class SelectOnInput : MonoBehaviour {
        public EventSystem eventSystem;
        public GameObject selectedObject;

        private bool buttonSelected;

        private void Start() {
        }

        private void Update() {
            if (Input.GetAxisRaw("Vertical") != 0 && buttonSelected == false) {
                eventSystem.SetSelectedGameObject(selectedObject);
                buttonSelected = true;
            }
        }

        private void OnDisable() {
            buttonSelected = false;
        }
    }
}

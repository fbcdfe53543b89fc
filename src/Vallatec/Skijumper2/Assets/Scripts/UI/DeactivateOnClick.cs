/*
 * Logs and deactivates its own game object when Unity reports a mouse press on it through
 * OnMouseDown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public class DeactivateOnClick : MonoBehaviour
    {

        private void OnMouseDown()
        {
            Debug.Log("Deactivate On Click");
            gameObject.SetActive(false);
        }
    }
}

/*
 * Offers a public parameterless method that destroys this component's whole game object.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class Destroyer : MonoBehaviour
    {
        public void Destroy()
        {
            Destroy(gameObject);
        }
    }
}

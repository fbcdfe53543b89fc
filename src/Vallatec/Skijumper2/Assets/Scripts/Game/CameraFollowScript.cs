using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// Keeps the camera on its target (the jumper's head), smoothly and at its own depth.
    /// </summary>
    public class CameraFollowScript : MonoBehaviour
    {
        public float Smoothing = 5f;

        public Transform CameraTarget { get; set; }

        private void Update()
        {
            if (CameraTarget == null)
            {
                return;
            }
            Vector3 target = CameraTarget.position;
            target.z = transform.position.z;
            transform.position = Vector3.Lerp(transform.position, target, Smoothing * Time.deltaTime);
        }
    }
}

/*
 * Shakes this GameObject's camera for Duration seconds once ShakeCamera is called. A coroutine
 * draws a random offset each frame and passes it to Move, which applies it as a position shift, a
 * roll or an orthographic size change, depending on ShakeType.
 */
using System.Collections;
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Game
{
    /// <summary>
    /// Shakes the camera for a moment; each frame's offset is taken back the next frame, so it
    /// does not fight CameraFollowScript.
    /// </summary>
    public class CameraShake : MonoBehaviour
    {
        public ShakeType ShakeType = ShakeType.Position;
        public float Duration = 0.3f;
        public float Magnitude = 0.2f;

        public void ShakeCamera()
        {
            StartCoroutine(Shake());
        }

        private IEnumerator Shake()
        {
            Camera view = GetComponent<Camera>();
            // The loop adds up real frame time, so at 60 fps the default 0.3 s lasts about 18
            // frames.
            for (float time = 0; time < Duration; time += Time.deltaTime)
            {
                float offset = Random.Range(-Magnitude, Magnitude);
                Move(view, offset);
                yield return null;
                Move(view, -offset);
            }
        }

        private void Move(Camera view, float offset)
        {
            switch (ShakeType)
            {
                case ShakeType.Position:
                    transform.position += new Vector3(offset, offset, 0);
                    break;
                case ShakeType.Rotation:
                    // The offset is scaled by 10 into degrees, so the default magnitude of 0.2
                    // rolls the camera by up to 2 degrees.
                    transform.Rotate(new Vector3(0, 0, offset * 10));
                    break;
                case ShakeType.CameraProjection:
                    view.orthographicSize += offset;
                    break;
            }
        }
    }
}

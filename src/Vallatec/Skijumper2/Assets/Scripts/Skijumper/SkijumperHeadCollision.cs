/*
 * Logs an impact estimate when the head hits an object tagged Tags.Landing: the first contact
 * normal dotted with the relative velocity, times the body's mass.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper {
    [RequireComponent(typeof(Rigidbody2D))]
    public class SkijumperHeadCollision : MonoBehaviour {
        private Rigidbody2D body;

        private void Awake() {
            body = GetComponent<Rigidbody2D>();
        }

        private void OnCollisionEnter2D(Collision2D coll) {
            // Check tag of object collision
            if (coll.gameObject.tag == Tags.Landing) {
                // https://stackoverflow.com/questions/49041708/rigidbody2d-getcontacts-to-reliably-determine-point-of-contact
                // https://stackoverflow.com/questions/24239405/calculate-impact-force-on-monobehaviours-oncollisionenter
                // Calculate impact force
                float impactForce = Vector3.Dot(coll.contacts[0].normal, coll.relativeVelocity) * body.mass;
                // For example, a normal of (0, 1), relative velocity (3, -4) and mass 2 give -8;
                // the value is only logged.
                Debug.Log("Landing collision force: " + impactForce);
            }
        }
    }
}

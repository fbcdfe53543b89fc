/*
 * Finds the scene's SkijumperManager lazily and spawns the jumper prefab, unrotated, at a given
 * position.
 */
using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.Skijumper
{
    public class SkijumperManager : MonoBehaviour
    {
        [HeaderAttribute("Skijumper")]
        public GameObject Skijumper;

        private static SkijumperManager s_instance = null;

        public static SkijumperManager Instance()
        {
            // Unity objects test false once destroyed, so a destroyed cached instance triggers a
            // new search; with none in the scene, null is returned.
            if (!s_instance)
            {
                s_instance = FindObjectOfType(typeof(SkijumperManager)) as SkijumperManager;
            }
            return s_instance;
        }

        public void Initialize(Vector3 position)
        {
            // Initialize is called on the new copy's behavior, not on the prefab's.
            Instantiate(Skijumper, position, Quaternion.identity).GetComponent<SkijumperBehavior>().Initialize();
        }
    }
}

using UnityEngine;
using Vallatec.Skijumper2.Assets.Scripts.Game;

namespace Vallatec.Skijumper2.Assets.Scripts.GameObjects
{
    /// <summary>
    /// The hill of a hill scene, on the object tagged Hill: its marks along the profile and the
    /// landing slope's collider. SceneName is the hill's scene name in the database.
    /// </summary>
    public class HillGameObject : MonoBehaviour
    {
        public string SceneName;
        public GameObject JumpPoint;
        public GameObject FallPoint;
        public GameObject EndPoint;
        public EdgeCollider2D Landing;

        public Entities.Hill Hill
        {
            get { return GameManager.Instance().HillService.GetHillWithSceneName(SceneName); }
        }
    }
}

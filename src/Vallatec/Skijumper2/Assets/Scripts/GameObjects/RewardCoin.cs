using UnityEngine;

namespace Vallatec.Skijumper2.Assets.Scripts.GameObjects
{
    /// <summary>
    /// The coin splash shown where a reward is claimed.
    /// </summary>
    public class RewardCoin : MonoBehaviour
    {
        public void SplashCoins(Vector3 position)
        {
            transform.position = position;
            gameObject.SetActive(true);
        }
    }
}

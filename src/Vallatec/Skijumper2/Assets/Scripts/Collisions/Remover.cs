/*
 * When the player enters this trigger, camera following stops and the active scene reloads
 * asynchronously two seconds later.
 */
using Vallatec.Skijumper2.Assets.Scripts.Game;

using System.Collections;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace Vallatec.Skijumper2.Assets.Scripts.Collisions
{
    public class Remover : MonoBehaviour
    {

        private void OnTriggerEnter2D(Collider2D col)
        {
            if (col.gameObject.tag == Tags.Player)
            {
                GameObject.FindGameObjectWithTag(Tags.MainCamera).GetComponent<CameraFollowScript>().enabled = false;
                // The coroutine is started by name, so its method must keep the name ReloadGame.
                StartCoroutine("ReloadGame");
            }
        }

        private IEnumerator ReloadGame()
        {
            yield return new WaitForSeconds(2);
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        }
    }
}

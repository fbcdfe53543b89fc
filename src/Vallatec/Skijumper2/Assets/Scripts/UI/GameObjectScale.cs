/*
 * Hover scaling like ButtonScale for any object, with no Button required and no active check in
 * Update: x and y scale grow by ScaleIncrease each frame while hovered, up to about MaxScale, and
 * shrink back toward the Start scale after exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
 
namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class GameObjectScale : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
    {
        public float MaxScale = 3f;
        public float ScaleIncrease = 0.05f;

        private Vector3 originalScale;
        private bool startScale;

        void Start()
        {
            // Serves as the lower bound for shrinking; a scale changed elsewhere before Start
            // becomes the new resting size.
            originalScale = transform.localScale;
        }

        // Update is called once per frame
        private void Update()
        {
            var scale = transform.localScale;
            if (transform.localScale.x <= MaxScale && startScale)
            {
                transform.localScale = scale + new Vector3(ScaleIncrease, ScaleIncrease);
            }
            else if (transform.localScale.x > originalScale.x && !startScale)
            {
                transform.localScale = scale + new Vector3(-ScaleIncrease, -ScaleIncrease);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            startScale = false;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            startScale = true;
        }
    }
}

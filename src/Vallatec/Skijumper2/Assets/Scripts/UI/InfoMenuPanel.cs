/*
 * Slides a panel by easing its RectTransform's horizontal anchors a fraction per frame, driven by
 * two flags. ShowPanel sets the SlideOut flag and HidePanel the SlideIn flag, each clearing the
 * other, and Update runs whichever is set until its end test clears it. ShowHidePanel toggles on
 * isShown, and a drag picks show or hide from which side of the object the pointer was on when the
 * drag began.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class InfoMenuPanel : MonoBehaviour
    {
        public float slideInitialValue = 1.3f;
        public float smoothing = 0.1f;
        public GameObject infoMenuPanel;
        private bool startSlideIn = false;
        private bool startSlideOut = false;
        private RectTransform panelRectTransform;
        private float offsetX = 0;
        private bool isShown = false;

        void Start()
        {
            panelRectTransform = infoMenuPanel.GetComponent<RectTransform>();
        }

        void Update()
        {
            if (startSlideOut)
            {
                SlideOut();
            }
            else if (startSlideIn)
            {
                SlideIn();
            }
        }

        private void SlideOut()
        {
            // Each frame covers smoothing of the remaining distance, e.g. anchorMin.x at 1 heading
            // for -0.7 with smoothing 0.1 becomes 0.83.
            panelRectTransform.anchorMin = new Vector2(Mathf.Lerp(panelRectTransform.anchorMin.x, -0.7f, smoothing), 0);
            panelRectTransform.anchorMax = new Vector2(Mathf.Lerp(panelRectTransform.anchorMax.x, 1, smoothing), 1);
            // Until this test passes the flag stays set and Update keeps easing the anchors every
            // frame.
            if (panelRectTransform.anchorMax.x >= slideInitialValue)
            {
                startSlideOut = false;
                isShown = true;
            }
        }

        private void SlideIn()
        {
            panelRectTransform.anchorMin = new Vector2(Mathf.Lerp(panelRectTransform.anchorMin.x, 1, smoothing), 0);
            panelRectTransform.anchorMax = new Vector2(Mathf.Lerp(panelRectTransform.anchorMax.x, slideInitialValue, smoothing), 1);
            if (panelRectTransform.anchorMin.x <= -slideInitialValue)
            {
                startSlideIn = false;
                isShown = false;
            }
        }

        public void ShowHidePanel()
        {
            Debug.Log("Showhide Infopanel");
            if (isShown)
            {
                HidePanel(); 
            }
            else
            {
                ShowPanel(); 
            }
        }

        public void ShowPanel()
        {
            startSlideOut = true;
            startSlideIn = false;
            isShown = true;
        }

        public void HidePanel()
        {
            startSlideOut = false;
            startSlideIn = true;
            isShown = false;
        }

        public void BeginDrag()
        {
            // Positive when the pointer starts left of this object's x position, negative when it
            // starts to the right.
            offsetX = transform.position.x - Input.mousePosition.x;
            Debug.Log("Drag offset: " + offsetX);
        }

        public void OnDrag()
        {
            // A zero offset does nothing; the flag checks keep repeated OnDrag calls from
            // re-issuing a slide that is already running.
            if (offsetX > 0 && startSlideOut == false)
            {
                ShowPanel();
            }
            else if (offsetX < 0 && startSlideIn == false)
            {
                HidePanel();
            }
        }
    }
}

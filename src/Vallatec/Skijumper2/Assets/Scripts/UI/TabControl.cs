/*
 * Builds a tab layout each time the component is enabled. A header strip across the top tenth of
 * this object holds one button per entry in Tabs, and a panel filling the rest holds every tab's
 * content. For each tab, the first Button found in its hierarchy moves into the header's
 * horizontal layout group, and each direct child of the tab moves into the shared panel. Clicking
 * a button moves that tab's children to the end of the panel's child list, so Unity UI draws them
 * over the other tabs' content.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    public class TabControl : MonoBehaviour
    {
        public List<GameObject> Tabs;
        private GameObject Header;
        private GameObject Panel;

        void OnEnable()
        {
            CreateTabs();
        }

        // Update is called once per frame
        void Update()
        {
        }

        void CreateTabs()
        {
            // Create header
            Header = new GameObject("Header");
            var headerRt = Header.AddComponent<RectTransform>();
            // The anchors span the full width and the top 10% of the height (0.9 to 1.0); with
            // zero offsets the header fills exactly that band.
            headerRt.anchorMin = new Vector2(0f, 0.9f);
            headerRt.anchorMax = new Vector2(1f, 1f);
            headerRt.pivot = new Vector2(0f, 1f);
            headerRt.offsetMin = new Vector2(0f, 0f);
            headerRt.offsetMax = new Vector2(0f, 0f);

            var hgGo = new GameObject("CanvasGroup");
            var hgRt = hgGo.AddComponent<RectTransform>();
            hgRt.anchorMin = new Vector2(0f, 0f);
            hgRt.anchorMax = new Vector2(1f, 1f);
            hgRt.pivot = new Vector2(0f, 1f);
            hgRt.SetParent(Header.transform, false);
            hgRt.offsetMin = new Vector2(0f, 0f);
            hgRt.offsetMax = new Vector2(0f, 0f);
            hgGo.AddComponent<CanvasGroup>();
            hgGo.AddComponent<HorizontalLayoutGroup>();


			Header.GetComponent<RectTransform>().SetParent(transform, false);
			hgGo.GetComponent<RectTransform>().SetParent(Header.transform, false);

            // Create Panel
            Panel = new GameObject("Panel");
            var panelRt = Panel.AddComponent<RectTransform>();
            panelRt.anchorMin = new Vector2(0f, 0f);
            // The panel takes the lower 90% (0 to 0.9), so it sits directly below the header band.
            panelRt.anchorMax = new Vector2(1f, 0.9f);
            panelRt.pivot = new Vector2(0f, 1f);
            panelRt.SetParent(hgRt, false);
            panelRt.offsetMin = new Vector2(0f, 0f);
            panelRt.offsetMax = new Vector2(0f, 0f);
			Panel.GetComponent<RectTransform>().SetParent(transform, false);

            // Create tab children

            foreach (var tab in Tabs)
            {
                // The array includes the tab's own transform and all of its descendants, so the
                // search below can find a Button at any depth and takes the first one in that
                // order.
                var components = tab.GetComponentsInChildren<Transform>();
                Button b = null;
                foreach (var child in components)
                {
                    b = child.GetComponent<Button>();
                    if (b != null)
                    {
                        child.SetParent(hgGo.transform, false);
                        break;
                    }
                }
                // Only direct children of the tab move; deeper descendants go with their parent.
                // The button was reparented above, so it no longer passes this check and stays in
                // the header.
                for (int i = 0; i < components.Length; i++)
                {
                    if (components[i].parent == tab.transform)
                    {
                        components[i].SetParent(Panel.transform, false);
                        if (b != null)
                        {
                            int index = i;
                            // Each pass captures its own child. All children of one tab get
                            // listeners on the same button and move to the end in their original
                            // order.
                            var temp = components[index];
                            b.onClick.AddListener(() =>
                            {
                                Debug.Log("Click " + temp.name);

                                temp.SetAsLastSibling();
                            });
                        }
                        else
                        {
                            Debug.Log("Unable to find button");
                        }
                    }
                }

            }
        }

        public void SetAsLastSibling(Transform transform)
        {
            Debug.Log("Unity action working=!" + transform.name);
            transform.SetAsLastSibling();
        }
    }
}

/*
 * Shows one hill as a selectable tile: SetHill fills in name, K-point and price, tints the tile by
 * hill type and shows the price and lock only for locked hills. Select and Unselect tint the
 * preview image, and clicks go through the inspector-configured OnClick event, which Awake
 * installs in place of the Button's own.
 */
using System;
using Vallatec.Skijumper2.Assets.Scripts.Entities;
using Vallatec.Skijumper2.Assets.Scripts.Game;
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI
{
    [RequireComponent(typeof(Button))]
    public class ButtonHillLevel : MonoBehaviour
    {
        public Image HillPreview;
        public Image LockImage;

        [Header("Texts")]
        public Text HillNameText;
        public Text HillKPointText;
        public Text HillPriceText;

        [Header("Hill Colors")]
        public Color MiniHillColor = Color.green;
        public Color SmallHillColor = Color.cyan;
        public Color LargeHillColor = Color.yellow;
        public Color NormalHillColor = Color.red;
        public Color SkiFlyingHillColor = Color.grey;
        public Color NoneHillColor = Color.clear;

        [Header("Others")]
        public Color SelectedColor;
        public Button.ButtonClickedEvent OnClick;

        private Hill hill;
        private Color defaultColor;

        private void Awake()
        {
            // Replacing the Button's event object drops any listeners attached to it before Awake;
            // only OnClick's listeners run.
            GetComponent<Button>().onClick = OnClick;
            // Captured before any Select call so Unselect can restore it.
            defaultColor = HillPreview.color;
        }

        public void SetHill(Hill h)
        {
            hill = h;
            HillNameText.text = hill.Name;
            // A KPoint of 120 displays as K120.
            HillKPointText.text = "K" + hill.KPoint.ToString();
            HillPriceText.text = hill.Price.ToString();
           
            SetLockStatus(hill.Unlocked);
            // The type colour goes on this object's own Image, not on HillPreview, so it does not
            // clash with the Select tint.
            GetComponent<Image>().color = SetHillBackgroundColor(hill.HillType);
        }

        public void Select()
        {
            HillPreview.color = SelectedColor;
        }

        public void Unselect()
        {
            HillPreview.color = defaultColor;
        }

        private Color SetHillBackgroundColor(HillLevel hillType)
        {
            switch (hillType)
            {
                case HillLevel.Small:
                    return SmallHillColor;

                case HillLevel.Large:
                    return LargeHillColor;

                case HillLevel.Mini:
                    return MiniHillColor;

                case HillLevel.Normal:
                    return NormalHillColor;

                case HillLevel.SkiFlyingHill:
                    return SkiFlyingHillColor;

                case HillLevel.None:
                    return NoneHillColor;
                    
                default:
                    // Any HillLevel value not listed here, such as a new enum member, makes
                    // SetHill throw.
                    throw new Exception("Wrong hill type");
            }
        }

        public void SetLockStatus(bool unlocked)
        {
            // Price and lock icon are shown together only while the hill is locked.
            if (unlocked)
            {
                HillPriceText.gameObject.SetActive(false);
                LockImage.gameObject.SetActive(false);
            }
            else
            {
                HillPriceText.gameObject.SetActive(true);
                LockImage.gameObject.SetActive(true);
            }
        }
    }
}

/*
 * Holds scene references to a button, its name, type and rarity labels, icon and champion marker.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI {
    public class SampleButton : MonoBehaviour {
        public Button button;
        public Text nameLabel;
        public Image icon;
        public Text typeLabel;
        public Text rarityLabel;
        public GameObject championIcon;
    }
}

/*
 * Serializable data for one list entry: name, icon sprite, type, rarity, champion flag and a click
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Vallatec.Skijumper2.Assets.Scripts.UI {
    [System.Serializable]
    public class Item {
        public string name;
        public Sprite icon;
        public string type;
        public string rarity;
        public bool isChampion;

        public Button.ButtonClickedEvent thingToDo;
    }
}

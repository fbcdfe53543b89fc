using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.States;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class MainMenuScene
    {
        private static void BuildPlayerInfo()
        {
            var state = State<PlayerInfoState>("PlayerInfo", out var canvas);
            state.playerPanel = BuildPlayerPanel("PlayerInfoPanel", canvas);
        }

        // The player panel, hidden until shown (its Awake needs a player): statistics and the nine outfit colour
        // buttons in ContentPanel, each opening the colour picker.
        private static PlayerPanel BuildPlayerPanel(string name, Transform parent)
        {
            var go = Panel(name, parent);
            go.SetActive(false);
            var panel = go.AddComponent<PlayerPanel>();
            panel.playerPanelObject = go;
            panel.closeButton = Button("ClosePlayerPanel", go.transform, "Close");
            panel.colorPickerPanelPrefab = BuildColorPicker();
            Fill(panel, Panel("ContentPanel", go.transform).transform);
            return panel;
        }

        // The colour picker's prefab: a few colour swatches and a Done button that closes it.
        private static GameObject BuildColorPicker()
        {
            var picker = PlayerLoop.NewPrefab("ColorPicker");
            picker.AddComponent<RectTransform>();
            picker.AddComponent<ColorPicker>();
            picker.AddComponent<Swatches>();
            foreach (var (colorName, color) in new[] { ("Red", Color.red), ("Green", Color.green), ("Blue", Color.blue), ("White", Color.white), ("Black", Color.black) })
            {
                Button(colorName, picker.transform, colorName).image.color = color;
            }
            Button("ColorPickerDone", picker.transform, "Done");
            return picker;
        }

        // Stands for the picker asset's own controls: a swatch sets the colour, Done closes the picker.
        private class Swatches : MonoBehaviour
        {
            private void Awake()
            {
                foreach (var button in GetComponentsInChildren<Button>(true))
                {
                    if (button.name == "ColorPickerDone")
                    {
                        button.onClick.AddListener(() => GetComponentInParent<PlayerPanel>().DestroyColorPicker());
                    }
                    else
                    {
                        button.onClick.AddListener(() => GetComponent<ColorPicker>().CurrentColor = button.image.color);
                    }
                }
            }
        }
    }
}

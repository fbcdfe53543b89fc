/*
 * Builds the Hills screen: a HillsState with its canvas, a grid for the hill buttons, a back
 * button, and a button prefab that the state keeps in HillLevelButtonPrefab.
 */
using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.States;
using Vallatec.Skijumper2.Assets.Scripts.UI;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class MainMenuScene
    {
        // The hills as buttons named Hill<Name> (no spaces), e.g. HillRuka, showing name, K-point, price and lock.
        private static void BuildHills()
        {
            var hills = State<HillsState>("Hills", out var canvas);
            // Build creates Dialog before it calls any screen builder, so the shared dialog is
            // already set here.
            hills.modalPanel = Dialog;
            Text("HillsTitle", canvas, "Hills");
            hills.HillSpaceGO = Node("HillSpace", canvas, typeof(GridLayoutGroup));
            Button("HillsBackButton", canvas, "Back", hills.Menu);

            var prefab = PlayerLoop.NewPrefab("HillLevelButton");
            prefab.AddComponent<RectTransform>();
            prefab.AddComponent<Image>();
            var button = prefab.AddComponent<ButtonHillLevel>();
            button.HillPreview = Node("HillPreview", prefab.transform).AddComponent<Image>();
            button.HillNameText = Node("HillNameText", prefab.transform).AddComponent<NamingLabel>();
            // Prefix must be set before any text arrives, because setting the text renames the
            // button to Prefix plus the text.
            button.HillNameText.GetComponent<NamingLabel>().Prefix = "Hill";
            button.HillKPointText = Text("HillKPointText", prefab.transform);
            button.HillPriceText = Text("HillPriceText", prefab.transform);
            // Fill runs before the lock label because LockImage is not set here and only exists
            // once Fill has created it.
            Fill(button);
            Text("LockLabel", button.LockImage.transform, "Locked");
            hills.HillLevelButtonPrefab = prefab;
        }
    }
}

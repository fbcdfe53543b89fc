using UnityEngine;
using UnityEngine.UI;
using Vallatec.Skijumper2.Assets.Scripts.States;
using static Skijumper2.Host.SceneKit;

namespace Skijumper2.Host
{
    public static partial class MainMenuScene
    {
        // The unlocked hills as the Hills screen's tiles (its prefab), named Hill<Name>, e.g. HillPaimio.
        private static void BuildHillSelect()
        {
            var select = State<HillSelectState>("HillSelect", out var canvas);
            select.HillLevelButtonPrefab = Object.FindObjectOfType<HillsState>().HillLevelButtonPrefab;
            select.HillSpaceGO = Node("PracticeHillSpace", canvas, typeof(GridLayoutGroup));
            Button("HillSelectBackButton", canvas, "Back", select.Menu);
        }
    }
}

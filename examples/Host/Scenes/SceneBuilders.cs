using UnityEngine;

namespace Skijumper2.Host
{
    // The one place where scene builders are registered with the engine stand-in (PlayerLoop.RegisterScene);
    // each scene's builder lives in its own file in this folder.
    public static class SceneBuilders
    {
        public static void RegisterAll()
        {
            PlayerLoop.RegisterScene("MainMenu", MainMenuScene.Build);
            HillScene.Register();
        }
    }
}

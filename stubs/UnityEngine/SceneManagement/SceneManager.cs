// Stand-in for the Unity engine API: UnityEngine.SceneManagement. Scenes are not files here: loading one
// destroys the current scene's objects (not DontDestroyOnLoad ones) and runs the builder that the host
// registered for its name (PlayerLoop.RegisterScene). During a frame the load happens at the frame's end.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Raised after a scene's objects are built and awake, before their Start.</summary>
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseSceneLoaded(string sceneName)
        {
            sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = PlayerLoop.ActiveScene };
        }

        public static void LoadScene(string sceneName)
        {
            PlayerLoop.RequestScene(sceneName);
        }

        public static void LoadSceneAsync(string sceneName)
        {
            PlayerLoop.RequestScene(sceneName);
        }
    }
}

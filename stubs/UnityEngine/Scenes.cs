// Stand-in for the Unity engine's scene management (not Unity): no scene files; a host builds each
// scene's objects when sceneLoaded is raised.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        static Scene active;
        internal static string pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        /// <summary>At the end of the frame every object but the DontDestroyOnLoad ones goes, and the scene loads.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void Loaded()
        {
            active = new Scene { name = pending };
            pending = null;
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene();
            pending = null;
            sceneLoaded = null;
        }
    }
}

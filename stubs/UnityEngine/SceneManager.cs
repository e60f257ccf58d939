// A stand-in for the Unity engine: its scenes, which the example builds when one is loaded.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Called once the named scene is active and empty, to build its objects.
        /// </summary>
        public static event Action<Scene> sceneLoaded;

        static Scene active;
        internal static string toLoad;

        public static Scene GetActiveScene() {
            return active;
        }

        /// <summary>
        /// The scene changes at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) {
            toLoad = sceneName;
        }

        internal static void Load() {
            active = new Scene { name = toLoad };
            toLoad = null;
            Engine.Print("Loaded scene " + active.name);
            sceneLoaded(active);
        }
    }
}

// Stand-in for Unity's scene manager (UnityEngine.SceneManagement), not Unity's code: LoadScene takes
// effect at the end of the frame; the host's sceneBuilder builds each scene's objects by name.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        internal static string pending;
        internal static Scene activeScene;
        public static Action<string> sceneBuilder;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => pending = sceneName;
        public static Scene GetActiveScene() => activeScene;
        internal static void SceneLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
    }
}

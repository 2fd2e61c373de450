// Stand-in for UnityEngine.SceneManagement: scenes are not written, so loading a scene destroys the
// objects of the current one (DontDestroyOnLoad ones stay) and raises sceneLoaded for an empty scene
// of that name; the load happens at the end of the frame, as Unity's does.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal Scene(string name, int buildIndex = -1)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    internal static class SceneState
    {
        internal static Scene active = new("Boot", 0);
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        /// <summary>Build order of the scenes the host knows, by name; index 0 is the boot scene.</summary>
        public static string[] buildScenes { get; set; } = Array.Empty<string>();

        public static Scene GetActiveScene() => SceneState.active;

        /// <summary>A new start, as a new process has it: the boot scene, nothing subscribed.</summary>
        internal static void Reset()
        {
            SceneState.active = new Scene("Boot", 0);
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static void LoadScene(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            LoadSceneAsync(sceneBuildIndex < buildScenes.Length ? buildScenes[sceneBuildIndex] : $"Scene{sceneBuildIndex}");

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            void Load()
            {
                if (!op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    EngineLoop.onEndOfFrame += Retry;
                    return;
                }
                var old = SceneState.active;
                GameObject.DestroyAll(true);
                SceneState.active = new Scene(sceneName, Array.IndexOf(buildScenes, sceneName));
                sceneUnloaded?.Invoke(old);
                activeSceneChanged?.Invoke(old, SceneState.active);
                op.Complete();
                sceneLoaded?.Invoke(SceneState.active, LoadSceneMode.Single);
            }
            void Retry()
            {
                EngineLoop.onEndOfFrame -= Retry;
                Load();
            }
            EngineLoop.onEndOfFrame += Retry;
            return op;
        }
    }
}

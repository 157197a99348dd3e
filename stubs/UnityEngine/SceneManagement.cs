// Stand-in for UnityEngine.SceneManagement (the engine is not available here): loads the scenes the host declared with Engine.AddScene.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal readonly SceneData m_Data;
        internal Scene(SceneData data) { m_Data = data; }

        public int handle => m_Data?.handle ?? 0;
        public string name => m_Data?.name;
        /// <summary>
        /// The path is built from a fixed Assets/Scenes folder and the scene name, whereas Unity
        /// reports the scene's own asset path.
        /// </summary>
        public string path => m_Data == null ? null : "Assets/Scenes/" + m_Data.name + ".unity";
        public int buildIndex => m_Data?.buildIndex ?? -1;
        public bool isLoaded => m_Data != null && m_Data.isLoaded;

        public bool Equals(Scene other) => m_Data == other.m_Data;
        public override bool Equals(object obj) => obj is Scene s && Equals(s);
        public override int GetHashCode() => handle;
        public static bool operator ==(Scene a, Scene b) => a.m_Data == b.m_Data;
        public static bool operator !=(Scene a, Scene b) => a.m_Data != b.m_Data;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager() => Engine.OnReset(() => { sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null; });

        internal static void RaiseLoaded(Scene s, LoadSceneMode mode) => sceneLoaded?.Invoke(s, mode);
        internal static void RaiseUnloaded(Scene s) => sceneUnloaded?.Invoke(s);

        public static Scene GetActiveScene() => new Scene(Engine.s_ActiveScene);
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(Engine.s_Loaded.FirstOrDefault(s => s.buildIndex == buildIndex));
        /// <summary>
        /// Only the bare name matches here; Unity also accepts the path shown in Build Settings
        /// without its extension.
        /// </summary>
        public static Scene GetSceneByName(string name) => new Scene(Engine.s_Loaded.FirstOrDefault(s => s.name == name));

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = GetActiveScene();
            Engine.s_ActiveScene = scene.m_Data;
            if (old != scene) activeSceneChanged?.Invoke(old, scene);
            return true;
        }

        static int Index(string sceneName)
        {
            int i = Engine.BuildIndexOf(sceneName);
            // An unknown name throws here for both LoadScene and LoadSceneAsync; Unity only logs
            // an error, and its LoadSceneAsync then returns null.
            if (i < 0) throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(string sceneName) => LoadScene(Index(sceneName), LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(Index(sceneName), mode);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = new AsyncOperation { m_Finish = () => Engine.LoadNow(sceneBuildIndex, mode) };
            op.Step(); op.Step(); op.Step();
            Engine.s_Operations.Add(op);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(Index(sceneName), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(Index(sceneName), mode);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (Engine.Declared(sceneBuildIndex) == null) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded"); return null; }
            var op = new AsyncOperation { m_HoldsAtNinety = true, m_Finish = () => Engine.LoadNow(sceneBuildIndex, mode) };
            Engine.s_Operations.Add(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!scene.isLoaded) { Debug.LogError("Scene to unload is invalid"); return null; }
            var data = scene.m_Data;
            var op = new AsyncOperation { m_Finish = () => Engine.UnloadNow(data) };
            Engine.s_Operations.Add(op);
            return op;
        }
    }
}

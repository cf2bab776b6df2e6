// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene) and AsyncOperation (the engine can't be had here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>A scene load; it completes at the start of a later frame (at once the frame after for LoadScene).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal readonly SceneManagement.Scene scene;
        internal readonly SceneManagement.LoadSceneMode mode;
        internal readonly bool sync;

        internal AsyncOperation(SceneManagement.Scene scene, SceneManagement.LoadSceneMode mode, bool sync)
        {
            this.scene = scene;
            this.mode = mode;
            this.sync = sync;
        }

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        /// <summary>
        /// Only Single is defined in this stub. Unity's LoadSceneMode also has Additive, so every
        /// load here replaces the current scene rather than adding one beside it.
        /// </summary>
        Single
    }

    public struct LoadSceneParameters
    {
        public LoadSceneMode loadSceneMode;
    }

    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }

        public int buildIndex { get; }
    }

    /// <summary>
    /// Builds the scenes EngineHost registered. A Single load destroys the current scene's objects (not
    /// DontDestroyOnLoad ones), raises sceneUnloaded, builds the new scene and raises sceneLoaded.
    /// </summary>
    public class SceneManager
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        private static Scene active = new Scene("", -1);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Request(Find(sceneName), mode, true);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Request(Find(sceneBuildIndex), mode, true);

        public static Scene LoadScene(string sceneName, LoadSceneParameters parameters) => Request(Find(sceneName), parameters.loadSceneMode, true).scene;

        public static Scene LoadScene(int sceneBuildIndex, LoadSceneParameters parameters) => Request(Find(sceneBuildIndex), parameters.loadSceneMode, true).scene;

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Request(Find(sceneName), mode, false);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Request(Find(sceneBuildIndex), mode, false);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneParameters parameters) => Request(Find(sceneName), parameters.loadSceneMode, false);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneParameters parameters) => Request(Find(sceneBuildIndex), parameters.loadSceneMode, false);

        private static Scene Find(string name) => new Scene(name, scenes.FindIndex(s => s.name == name));

        private static Scene Find(int index) => new Scene(index >= 0 && index < scenes.Count ? scenes[index].name : null, index);

        private static AsyncOperation Request(Scene scene, LoadSceneMode mode, bool sync)
        {
            if (scene.buildIndex < 0 || scene.buildIndex >= scenes.Count)
            {
                Debug.LogError($"Scene '{scene.name}' ({scene.buildIndex}) couldn't be loaded because it has not been registered.");
                return null;
            }
            var op = new AsyncOperation(scene, mode, sync);
            pending.Add(op);
            return op;
        }

        /// <summary>At a frame start: async loads reach 0.9 first, then activate once allowed.</summary>
        internal static void Progress()
        {
            foreach (var op in pending.ToArray())
            {
                if (!op.sync && op.progress < 0.9f)
                {
                    op.progress = 0.9f;
                    continue;
                }
                if (!op.allowSceneActivation)
                    continue;
                pending.Remove(op);
                Load(op.scene, op.mode);
                op.Complete();
            }
        }

        private static void Load(Scene scene, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                var old = active;
                foreach (var go in Engine.gameObjects.ToArray())
                    if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.isPrefab)
                        Engine.DestroyNow(go);
                sceneUnloaded?.Invoke(old);
                active = scene;
            }
            scenes[scene.buildIndex].build();
            sceneLoaded?.Invoke(scene, mode);
        }

        internal static void Clear()
        {
            scenes.Clear();
            pending.Clear();
            active = new Scene("", -1);
        }
    }
}

// Stand-in for what the Unity editor/player does as host: engine start, frames, scene and asset loading, input (the engine can't be had here).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        private static bool started;

        /// <summary>What AudioSources played: clip, volume and mixer group.</summary>
        public static List<(AudioClip clip, float volume, AudioMixerGroup group)> Played { get; } = new List<(AudioClip, float, AudioMixerGroup)>();

        /// <summary>Application.isPlaying becomes true and every [RuntimeInitializeOnLoadMethod] runs once.</summary>
        public static void Start()
        {
            if (started)
                return;
            started = true;
            Application.isPlaying = true;
            foreach (var assembly in GameAssemblies())
                foreach (var type in assembly.GetTypes())
                    foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                            m.Invoke(null, null);
        }

        /// <summary>Loaded assemblies that reference this one, and those they reference in turn.</summary>
        private static IEnumerable<Assembly> GameAssemblies()
        {
            var engine = typeof(Object).Assembly.GetName().Name;
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                var assembly = queue.Dequeue();
                if (assembly.IsDynamic || !seen.Add(assembly.GetName().Name))
                    continue;
                var references = assembly.GetReferencedAssemblies();
                if (!Array.Exists(references, r => r.Name == engine))
                    continue;
                yield return assembly;
                foreach (var r in references)
                    if (!seen.Contains(r.Name))
                        queue.Enqueue(Assembly.Load(r));
            }
        }

        /// <summary>Destroys every GameObject and ScriptableObject at once and clears scenes, resources, input and time.</summary>
        public static void Reset()
        {
            foreach (var go in Engine.gameObjects.ToArray())
                if (go.transform.parent == null)
                    Engine.DestroyNow(go);
            foreach (var so in Engine.assets.ToArray())
                Engine.DestroyNow(so);
            Engine.coroutines.Clear();
            Engine.pendingDestroy.Clear();
            SceneManager.Clear();
            Resources.assets.Clear();
            Input.Clear();
            Played.Clear();
            Time.scaledTime = 0;
            Time.realTime = 0;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Time.frameCount = 0;
            Screen.width = 1920;
            Screen.height = 1080;
            Cursor.visible = true;
            Application.isPlaying = false;
            started = false;
            ResetUi();
        }

        /// <summary>Implemented by the UI part to clear its statics.</summary>
        static partial void ResetUi();

        /// <summary>One frame: Start for new behaviours, Update, coroutines, LateUpdate, pending destroys.</summary>
        public static void Frame(float deltaTime = 0.02f) => Engine.Frame(deltaTime);

        /// <summary>Frames until that much scaled time passed (unscaled time while timeScale is 0).</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            var passed = 0.0;
            while (passed < seconds - 1e-4)
            {
                Frame(deltaTime);
                passed += Time.timeScale > 0f ? Time.deltaTime : deltaTime;
            }
        }

        /// <summary>Sets a field by name (any access, base classes included), as scene loading fills serialized fields.</summary>
        public static void Set(object target, string field, object value)
        {
            var f = Field(target, field);
            if (value is IConvertible && !f.FieldType.IsInstanceOfType(value) && !f.FieldType.IsEnum)
                value = Convert.ChangeType(value, f.FieldType);
            f.SetValue(target, value);
        }

        public static T Get<T>(object target, string field) => (T)Field(target, field).GetValue(target);

        private static FieldInfo Field(object target, string name)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                    return f;
            }
            throw new MissingFieldException(target.GetType().FullName, name);
        }

        /// <summary>An asset whose serializable fields are instanced but which has run no lifecycle yet; see Load.</summary>
        public static T CreateAsset<T>(string name = null) where T : ScriptableObject
        {
            var asset = (T)Engine.NewAsset(typeof(T));
            asset.name = name ?? typeof(T).Name;
            return asset;
        }

        /// <summary>OnAfterDeserialize, Awake and OnEnable, as asset loading does.</summary>
        public static void Load(ScriptableObject asset) => Engine.LoadAsset(asset);

        /// <summary>A prefab root: its components and its children's run no lifecycle; Instantiate copies come out active.</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name) { isPrefab = true };

        /// <summary>Build index = registration order from 0.</summary>
        public static void RegisterScene(string name, Action build) => SceneManager.scenes.Add((name, build));

        public static void AddResource(string path, Object asset) => Resources.assets.Add((path.Trim('/'), asset));

        public static Vector3 MousePosition
        {
            get => Input.mousePosition;
            set => Input.mousePosition = value;
        }

        /// <summary>GetKey while down; GetKeyUp in the first Frame after the release.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                Input.held.Add(key);
            else if (Input.held.Remove(key))
                Input.releasedPending.Add(key);
        }

        public static void ScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}

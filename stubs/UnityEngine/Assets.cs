// Stand-in for Unity's asset types, Resources, JsonUtility, audio and UnityEngine.Pool (the engine can't be had here).
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    /// <summary>A plain asset; the host makes one with new Sprite { name = ... }.</summary>
    public class Sprite : Object { }

    public class GUIContent
    {
        /// <summary>
        /// The text is dropped here, while Unity's GUIContent keeps it in its text property.
        /// </summary>
        public GUIContent(string text)
        {
        }
    }

    /// <summary>Returns the assets EngineHost.AddResource placed under a path.</summary>
    public static class Resources
    {
        internal static readonly List<(string path, Object asset)> assets = new List<(string, Object)>();

        public static T[] LoadAll<T>(string path) where T : Object
        {
            path = path.Trim('/');
            var list = new List<T>();
            foreach (var (p, asset) in assets)
                if (asset is T t && (path.Length == 0 || p == path || p.StartsWith(path + "/")))
                    list.Add(t);
            return list.ToArray();
        }
    }

    /// <summary>System.Text.Json over the fields Unity serializes (public or [SerializeField]); properties are left out.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Compact = Options(false);
        private static readonly JsonSerializerOptions Pretty = Options(true);

        private static JsonSerializerOptions Options(bool indented)
        {
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UnityFields);
            return new JsonSerializerOptions { IncludeFields = true, WriteIndented = indented, TypeInfoResolver = resolver };
        }

        private static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
                return;
            info.Properties.Clear();
            foreach (var f in Serializer.Fields(info.Type))
            {
                var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                info.Properties.Add(p);
            }
            if (info.CreateObject == null && !info.Type.IsAbstract)
                info.CreateObject = () => Serializer.New(info.Type);
        }

        public static string ToJson(object obj, bool prettyPrint)
            => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Compact);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
            => string.IsNullOrWhiteSpace(json) ? null : JsonSerializer.Deserialize(json, type, Compact);
    }

    /// <summary>A device: nothing sounds; EngineHost.Played records what was played.</summary>
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private Audio.AudioMixerGroup m_Output;

        public Audio.AudioMixerGroup outputAudioMixerGroup
        {
            get => m_Output;
            set => m_Output = value;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => EngineHost.Played.Add((clip, m_Volume * volumeScale, m_Output));
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }
}

namespace UnityEngine.Pool
{
    public class ObjectPool<T> where T : class
    {
        private readonly Stack<T> inactive = new Stack<T>();
        private readonly Func<T> createFunc;
        private readonly Action<T> actionOnGet;
        private readonly Action<T> actionOnRelease;
        private readonly Action<T> actionOnDestroy;
        private readonly bool collectionCheck;
        private readonly int maxSize;

        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null, Action<T> actionOnDestroy = null,
            bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            // Unity's ObjectPool throws ArgumentNullException for a null createFunc and
            // ArgumentException when maxSize is not above zero, but this stub takes both
            // unchecked. It also ignores defaultCapacity, which Unity uses only as the initial
            // stack capacity.
            this.createFunc = createFunc;
            this.actionOnGet = actionOnGet;
            this.actionOnRelease = actionOnRelease;
            this.actionOnDestroy = actionOnDestroy;
            this.collectionCheck = collectionCheck;
            this.maxSize = maxSize;
        }

        public T Get()
        {
            T item;
            if (inactive.Count == 0)
                item = createFunc();
            else
                item = inactive.Pop();
            actionOnGet?.Invoke(item);
            return item;
        }

        public void Release(T element)
        {
            if (collectionCheck && inactive.Contains(element))
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            actionOnRelease?.Invoke(element);
            if (inactive.Count < maxSize)
                inactive.Push(element);
            else
                actionOnDestroy?.Invoke(element);
        }
    }
}

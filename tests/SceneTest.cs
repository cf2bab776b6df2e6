using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using Utils;
using Xunit;

// The stand-in engine is one per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Base of every test: a fresh, started stand-in engine with the game's statics cleared, and
    /// builders that fill serialized fields by name as Unity's scene and asset loading do.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected SceneTest()
        {
            EngineHost.Reset();
            LocalizationSettings.Reset();
            // GameSettings sets the process-wide culture; a test without it starts from the invariant one.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            ClearGameStatics();
            EngineHost.Start();
        }

        public void Dispose() => EngineHost.Reset();

        /// <summary>
        /// Singletons the game keeps in statics (GameSettings.Instance, Inbox.instance, ...) would
        /// outlive the objects of an earlier test.
        /// </summary>
        private static void ClearGameStatics()
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (var type in typeof(GameManager).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters)
                    continue;
                foreach (var field in type.GetFields(flags))
                    if (!field.IsInitOnly && !field.IsLiteral && (typeof(Component).IsAssignableFrom(field.FieldType) || typeof(ScriptableObject).IsAssignableFrom(field.FieldType) || field.FieldType.IsInterface))
                        field.SetValue(null, null);
            }
        }

        /// <summary>Sets fields given as name, value pairs.</summary>
        protected static T Set<T>(T target, params object[] fields)
        {
            for (var i = 0; i < fields.Length; i += 2)
                EngineHost.Set(target, (string)fields[i], fields[i + 1]);
            return target;
        }

        protected static T Get<T>(object target, string field) => EngineHost.Get<T>(target, field);

        /// <summary>An inactive object, to be filled and then activated, as a scene is loaded.</summary>
        protected static GameObject Inactive(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            if (parent != null)
                go.transform.SetParent(parent, false);
            return go;
        }

        protected static T Add<T>(GameObject go, params object[] fields) where T : Component
            => Set(go.AddComponent<T>(), fields);

        /// <summary>One object with one filled component, then activated.</summary>
        protected static T Spawn<T>(params object[] fields) where T : Component
        {
            var component = Add<T>(Inactive(typeof(T).Name), fields);
            component.gameObject.SetActive(true);
            return component;
        }

        /// <summary>A filled asset, then loaded (OnEnable).</summary>
        protected static T Asset<T>(params object[] fields) where T : ScriptableObject
        {
            var asset = Set(EngineHost.CreateAsset<T>(), fields);
            EngineHost.Load(asset);
            return asset;
        }

        /// <summary>
        /// Points the reader, writer or event property in field at variable, owned by component, as
        /// the inspector does.
        /// </summary>
        protected static void Wire(Component component, string field, ScriptableObject variable)
            => Set(Get<object>(component, field), "variable", variable, "owner", component);

        protected static void Frames(int count = 1)
        {
            for (var i = 0; i < count; i++)
                EngineHost.Frame();
        }

        protected static void Run(float seconds) => EngineHost.Run(seconds);

        protected static PointerEventData Pointer(int clickCount = 1, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
            => new PointerEventData(EventSystem.current) { clickCount = clickCount, button = button };

        protected static bool Send<T>(Component component, Action<T> call) where T : IEventSystemHandler
            => EngineHost.Send(component.gameObject, call);
    }
}

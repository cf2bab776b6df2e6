// Stand-in for what Unity's editor and event system do as host for the UI (the engine can't be had here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        /// <summary>
        /// Adds a listener as the inspector does: it counts in GetPersistentEventCount and runs
        /// before runtime listeners.
        /// </summary>
        public static void AddPersistentListener(UnityEventBase evt, Delegate call) => evt.AddPersistent(call);

        /// <summary>
        /// Calls call on each component of go implementing T, skipping disabled or inactive
        /// behaviours, as the event system delivers an event; returns whether any was called.
        /// </summary>
        public static bool Send<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
        {
            var handlers = new List<T>();
            foreach (var component in go.GetComponents<Component>())
            {
                if (component is T handler && (component is not Behaviour behaviour || behaviour.isActiveAndEnabled))
                    handlers.Add(handler);
            }
            foreach (var handler in handlers)
                call(handler);
            return handlers.Count > 0;
        }

        static partial void ResetUi() => EventSystem.Forget();
    }
}

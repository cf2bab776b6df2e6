/*
 * A list variable stored as an asset that reports every change through two relays, one for added
 * elements and one for removed. Replacing an element is reported as the removal of the old value,
 * then the addition of the new one. The runtime list is rebuilt from the default list at every
 * enable. When resetOnSceneChange is set, it is rebuilt instead each time ResetHelper reports a
 * scene unload.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Sigtrap.Relays;
using UnityEngine;
using System.Linq;

namespace Plugins.ScriptableVariables
{
    public abstract class ScriptableCollectionVar<T> : ScriptableCollectionBase
    {
        [SerializeField]
        private List<T> runtimeValue = new List<T>();

        [SerializeField]
        private bool resetOnSceneChange = true;

        /// <summary>
        /// ResetValue rebuilds the runtime list from this list. SetAsDefault replaces it with a
        /// copy of the current runtime list.
        /// </summary>
        [SerializeField]
        protected List<T> defaultValue = new List<T>();

        private readonly Relay<T> elementAddedRelay = new Relay<T>();
        private readonly Relay<T> elementRemovedRelay = new Relay<T>();

        public IRelayLink<T> ElementAddedRelay => elementAddedRelay.link;
        public IRelayLink<T> ElementRemovedRelay => elementRemovedRelay.link;

        public T this[int index]
        {
            get => runtimeValue[index];

            // The old element is read first so it can be dispatched as removed. An index out of
            // range throws before anything changes.
            set
            {
                var original = runtimeValue[index];
                runtimeValue[index] = value;
                ElementReplaced(original, value);
            }
        }

        public int Count => runtimeValue.Count;

        public void Add(T element)
        {
            runtimeValue.Add(element);
            elementAddedRelay.Dispatch(element);
        }

        public T Get(int index)
            => runtimeValue[index];

        /// <summary>
        /// Only a removal that succeeds is dispatched. List.Remove drops just the first equal
        /// element, so other copies stay.
        /// </summary>
        public bool Remove(T element)
        {
            var result = runtimeValue.Remove(element);

            if (result)
                elementRemovedRelay.Dispatch(element);

            return result;
        }

        /// <summary>
        /// The element is read before removal so its value can be dispatched. An invalid index
        /// throws before anything changes.
        /// </summary>
        public void RemoveAt(int index)
        {
            var element = runtimeValue[index];
            runtimeValue.RemoveAt(index);
            elementRemovedRelay.Dispatch(element);
        }

        /// <summary>
        /// Removal events fire while the elements are still in the list, so listeners can still
        /// read the collection. The list is emptied only afterwards.
        /// </summary>
        public void Clear()
        {
            foreach (var x in runtimeValue)
                elementRemovedRelay.Dispatch(x);

            runtimeValue.Clear();
        }

        /// <summary>
        /// Clear and Add make listeners see one removal per old element and one addition per
        /// default element. For example, runtime [a, b] with default [c] gives: removed a, removed
        /// b, added c.
        /// </summary>
        [UsedImplicitly]
        public void ResetValue()
        {
            Clear();

            foreach (var element in defaultValue)
                Add(element);
        }

        public bool Contains(T element)
            => runtimeValue.Contains(element);

        /// <summary>
        /// Replays the whole list as removals, then as additions, without changing it. Listeners
        /// that build their state from these events end up in step with the list.
        /// </summary>
        public void Dispatch()
        {
            foreach (var x in runtimeValue)
                elementRemovedRelay.Dispatch(x);

            foreach (var x in runtimeValue)
                elementAddedRelay.Dispatch(x);
        }

        public IRelayBinding BindElementAddedListener(System.Action<T> listener, bool callNow)
        {
            if (callNow)
                foreach (var x in runtimeValue)
                    listener(x);

            return elementAddedRelay.BindListener(listener, false);
        }

        /// <summary>
        /// This overload calls the listener only once for callNow, not once per element, and the
        /// bound wrapper ignores the element argument.
        /// </summary>
        public IRelayBinding BindElementAddedListener(System.Action listener, bool callNow)
        {
            if (callNow)
                listener();

            return elementAddedRelay.BindListener(_ => listener(), false);
        }

        /// <summary>
        /// With callNow, the listener is called for every current element, even though none of them
        /// is being removed.
        /// </summary>
        public IRelayBinding BindElementRemovedListener(System.Action<T> listener, bool callNow)
        {
            if (callNow)
                foreach (var x in runtimeValue)
                    listener(x);

            return elementRemovedRelay.BindListener(listener, false);
        }

        public IRelayBinding BindElementRemovedListener(System.Action listener, bool callNow)
        {
            if (callNow)
                listener();

            return elementRemovedRelay.BindListener(_ => listener(), false);
        }

        [UsedImplicitly]
        protected void SetAsDefault()
            => defaultValue = new List<T>(runtimeValue);

        /// <summary>
        /// Dispatches the last element as added, so the element must already have been appended to
        /// the list. On an empty list, Last throws.
        /// </summary>
        [UsedImplicitly]
        protected void NewElementAdded()
            => elementAddedRelay.Dispatch(runtimeValue.Last());

        [UsedImplicitly]
        protected void ElementReplaced(T originalElement, T newElement)
        {
            elementRemovedRelay.Dispatch(originalElement);
            elementAddedRelay.Dispatch(newElement);
        }

        public void OnEnable()
        {
            if (!resetOnSceneChange)
            {
                ResetValue();
                return;
            }

            ResetHelper.Instance.resetRuntimeValue += ResetValue;
        }

        /// <summary>
        /// Removing the handler when the asset is disabled keeps ResetHelper from resetting it.
        /// Removing a handler that was never added does nothing.
        /// </summary>
        public void OnDisable()
            => ResetHelper.Instance.resetRuntimeValue -= ResetValue;
    }
}

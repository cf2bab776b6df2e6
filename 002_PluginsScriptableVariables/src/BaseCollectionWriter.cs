using System;
using System.Linq;
using System.Collections.Generic;
using Sigtrap.Relays;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    /// <summary>
    /// Writes go either to the shared collection asset or, when useLocalValue is set, to a
    /// serialized local list with its own added and removed relays. Every member checks the flag
    /// when it is called.
    /// </summary>
    [Serializable]
    // ReSharper disable once InconsistentNaming
    public abstract class BaseCollectionWriter<T, TVar> : BaseCollectionVarProperty<T, TVar> where TVar : ScriptableCollectionVar<T>
    {
        [SerializeField]
        private bool useLocalValue;

        [SerializeField] [UsedImplicitly]
        private List<T> localValue = new List<T>();

        /// <summary>
        /// These relays are not serialized. Listeners on the local list live only in memory.
        /// </summary>
        private readonly Relay<T> elementAddedRelay = new Relay<T>();
        private readonly Relay<T> elementRemovedRelay = new Relay<T>();

        #region Write

        public T this[int index]
        {
            get => useLocalValue ? localValue[index] : variable[index];
            set
            {
                if (useLocalValue)
                {
                    // An out-of-range index throws here, before the list changes or any event
                    // fires.
                    var originalElement = localValue[index];
                    localValue[index] = value;
                    // A replacement is reported as a removal of the old element followed by an add
                    // of the new one.
                    ElementReplacedLocal(originalElement, value);
                }
                else
                {
                    variable[index] = value;
                }
            }
        }

        public void Add(T element)
        {
            // if using local value then dispatch locally
            if (useLocalValue)
            {
                AddLocal(element);
                return;
            }

            // if not using local value then dispatch on variable
            variable.Add(element);
        }

        /// <summary>
        /// Locally, an element that is absent returns false and fires no event.
        /// </summary>
        public bool Remove(T element) =>
            // if not using local value then let it operate on the serialized variable
            !useLocalValue ? variable.Remove(element) : RemoveLocal(element);

        public void RemoveAt(int index)
        {
            // if using local value then dispatch locally
            if (useLocalValue)
            {
                RemoveAtLocal(index);
                return;
            }

            // if not using local value then dispatch on variable
            variable.RemoveAt(index);
        }

        public void Clear()
        {
            // if using local value then dispatch locally
            if (useLocalValue)
            {
                ClearLocal();
                return;
            }

            // if not using local value then dispatch on variable
            variable.Clear();
        }

        public void Dispatch()
        {
            // if using local value then dispatch locally
            if (useLocalValue)
            {
                DispatchLocal();
                return;
            }

            // if not using local value then dispatch on variable
            variable.Dispatch();
        }
        
        #endregion

        #region Read

        /// <summary>
        /// The flag is read on each access, so a link taken earlier keeps pointing at the source
        /// chosen then.
        /// </summary>
        public override IRelayLink<T> ElementAddedRelay => 
            // if we're not using a local value, then get the relay from the variable
            !useLocalValue ? base.ElementAddedRelay 
                // if we are using a local value, then get the relay link for this local instance
                : elementAddedRelay;

        public override IRelayLink<T> ElementRemovedRelay => 
            // if we're not using a local value, then get the relay from the variable
            !useLocalValue ? base.ElementRemovedRelay 
                // if we are using a local value, then get the relay link for this local instance
                 : elementRemovedRelay;

        public override int Count => 
            // if we're not using a local value, then get the count from the variable
            !useLocalValue ? base.Count 
                // if we are using a local value, then get the count of the local list
                : CountLocal;

        public override bool Contains(T element) => 
            // if we're not using a local value, then check the variable
            !useLocalValue ? base.Contains(element) 
                // if we are using a local value, then check the local list
                : ContainsLocal(element);

        public override T Get(int index) => 
            // if we're not using a local value, then get the element from the variable
            !useLocalValue ? base.Get(index) 
                // if we are using a local value, then get the element from the local list
                : GetLocal(index);

        #endregion

        #region BindElementAddedListener

        /// <summary>
        /// Bindings follow the flag at bind time. Switching useLocalValue later does not move
        /// existing listeners.
        /// </summary>
        public override IRelayBinding BindElementAddedListener(Action<T> listener, bool callNow = false) =>
            // if we're not using a local value, let it operate on the serialized variable
            !useLocalValue 
                ? base.BindElementAddedListener(listener, callNow)
                // if we're using a local value, let it operate on the local reference
                : BindLocalElementAddedListener(listener, callNow);

        public override IRelayBinding BindElementAddedListener(Action listener, bool callNow = false) =>
            // if we're not using a local value, let it operate on the serialized variable
            !useLocalValue ? base.BindElementAddedListener(listener, callNow)
                // if we're using a local value, let it operate on the local reference
                : BindLocalElementAddedListener(listener, callNow);

        #endregion

        #region BindElementRemovedListener

        public override IRelayBinding BindElementRemovedListener(Action<T> listener, bool callNow = false) =>
            // if we're not using a local value, let it operate on the serialized variable
            !useLocalValue
                ? base.BindElementRemovedListener(listener, callNow)
                // if we're using a local value, let it operate on the local reference
                : BindLocalElementRemovedListener(listener, callNow);

        public override IRelayBinding BindElementRemovedListener(Action listener, bool callNow = false) =>
            // if we're not using a local value, let it operate on the serialized variable
            !useLocalValue ? base.BindElementRemovedListener(listener, callNow)
                // if we're using a local value, let it operate on the local reference
                : BindLocalElementRemovedListener(listener, callNow);

        #endregion

        #region Local Functions

        private int CountLocal => localValue.Count;

        private void AddLocal(T element)
        {
            localValue.Add(element);
            // The event fires after the element is in the list, so listeners already see the new
            // Count.
            elementAddedRelay.Dispatch(element);
        }

        [UsedImplicitly]
        protected T GetLocal(int index) => localValue[index];

        private bool RemoveLocal(T element)
        {
            // List.Remove drops only the first equal element. With duplicates, the others stay and
            // one removed event fires.
            var removed = localValue.Remove(element);

            if (removed)
            {
                elementRemovedRelay.Dispatch(element);
            }

            return removed;
        }

        [UsedImplicitly]
        protected void RemoveAtLocal(int index)
        {
            // The element is read before removal so the event can carry it. An out-of-range index
            // throws before anything changes.
            var element = localValue[index];
            localValue.RemoveAt(index);
            elementRemovedRelay.Dispatch(element);
        }

        private void ClearLocal()
        {
            // Removed events fire while the elements are still in the list, and the list is
            // cleared only afterwards. A listener that changes localValue during this loop makes
            // the enumerator throw.
            foreach (var element in localValue)
            {
                elementRemovedRelay.Dispatch(element);
            }
            localValue.Clear();
        }

        private bool ContainsLocal(T element) => localValue.Contains(element);

        /// <summary>
        /// Replays the whole list as removals, then adds. For [a, b] the order is removed a,
        /// removed b, added a, added b. An empty list fires nothing.
        /// </summary>
        private void DispatchLocal()
        {
            foreach (var element in localValue)
            {
                elementRemovedRelay.Dispatch(element);
            }

            foreach (var element in localValue)
            {
                elementAddedRelay.Dispatch(element);
            }
        }

        private IRelayBinding BindLocalElementAddedListener(Action<T> listener, bool callNow)
        {
            if (callNow)
            {
                // callNow replays each current element to the listener before it is bound. An
                // empty list gives no call.
                foreach (var element in localValue)
                {
                    listener(element);
                }
            }

            return elementAddedRelay.BindListener(listener);
        }

        private IRelayBinding BindLocalElementAddedListener(Action listener, bool callNow)
        {
            if (callNow)
            {
                // The parameterless form is called once, whatever the element count.
                listener();
            }

            // A new wrapper lambda is what the relay stores, so the returned binding is the only
            // handle to this subscription.
            return elementAddedRelay.BindListener(_ => listener());
        }

        private IRelayBinding BindLocalElementRemovedListener(Action<T> listener, bool callNow)
        {
            if (callNow)
            {
                foreach (var element in localValue)
                {
                    listener(element);
                }
            }

            return elementRemovedRelay.BindListener(listener);
        }

        private IRelayBinding BindLocalElementRemovedListener(Action listener, bool callNow)
        {
            if (callNow)
            {
                listener();
            }

            return elementRemovedRelay.BindListener(_ => listener());
        }

        [UsedImplicitly]
        protected void NewLocalElementAdded() => elementAddedRelay.Dispatch(localValue.Last());
        
        [UsedImplicitly]
        protected void ElementReplacedLocal(T originalElement, T newElement)
        {
            // Same order as every other replacement: the old element is removed first, then the
            // new one is added.
            elementRemovedRelay.Dispatch(originalElement);
            elementAddedRelay.Dispatch(newElement);
        }
        
        #endregion
    }
}

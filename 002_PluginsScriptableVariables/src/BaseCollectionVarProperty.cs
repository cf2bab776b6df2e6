/*
 * Wraps a serialized scriptable collection variable so a component can read it, reset it and
 * subscribe to its element-added and element-removed relays, forwarding each call to the variable.
 * The auto-bind methods bind the listener first, with a call-now flag derived from the call mode.
 * They then hand the binding, the modes and a replay action to the shared base, which attaches
 * them to a helper component on the owner's object. After deserialization, if any serialized Unity
 * event entry is enabled, Setup is queued through the setup helper with the owner. Setup later
 * auto-binds the listeners that subclasses supply per entry index.
 */
using System;
using System.Linq;
using Sigtrap.Relays;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    [Serializable]
    public abstract class BaseCollectionVarProperty<T, TVar> : BaseCollectionVarProperty, ISerializationCallbackReceiver where TVar : ScriptableCollectionVar<T>
    {
        /// <summary>
        /// The collection that every default read, reset and bind member forwards to; it is
        /// assigned through serialization.
        /// </summary>
        [SerializeField] [UsedImplicitly]
        protected TVar variable;
        
        // The array of structs for each event type, which are later assigned to events in code. 
        [SerializeField]
        private UnityEventData[] unityEventData = new UnityEventData[0];
        
        /// <summary>
        /// Subclasses return the listener for one Unity event entry; Setup asks for index 0 for
        /// element-added and index 1 for element-removed.
        /// </summary>
        protected abstract Action<T> GetUnityEventInvoke(int index);

        #region Read

        public virtual IRelayLink<T> ElementAddedRelay => variable.ElementAddedRelay;
        public virtual IRelayLink<T> ElementRemovedRelay => variable.ElementRemovedRelay;

        /// <summary>
        /// These reads are virtual so a subclass can serve them from somewhere other than the
        /// variable.
        /// </summary>
        public virtual int Count => variable.Count;
        public virtual bool Contains(T element) => variable.Contains(element);
        public virtual T Get(int index) => variable.Get(index);

        #endregion

        public void ResetValue()
        {
            variable.ResetValue();
        }

        #region BindElementAddedListener

        public virtual IRelayBinding BindElementAddedListener(Action<T> listener, bool callNow = false) =>
            variable.BindElementAddedListener(listener, callNow);

        public virtual IRelayBinding BindElementAddedListener(Action listener, bool callNow = false) =>
            variable.BindElementAddedListener(listener, callNow);

        // Auto Bind
        public ScriptableVarAutoBinding AutoBindElementAddedListener(
            Action<T> listener,
            ScriptableVarUtils.AutoBindingMode bindingMode = ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY,
            ScriptableVarUtils.CallMode callMode = ScriptableVarUtils.CallMode.NEVER
        )
        {
            // callNow is true only for ON_BIND and ON_BIND_AND_ON_ENABLE; every other call mode
            // binds without an immediate call.
            var binding = BindElementAddedListener(listener, callMode == ScriptableVarUtils.CallMode.ON_BIND ||
                                                             callMode ==
                                                             ScriptableVarUtils.CallMode.ON_BIND_AND_ON_ENABLE);
            // The replay action wraps the typed listener so it runs once per current element, e.g.
            // a collection of three gives three calls. The parameterless overload below passes its
            // listener unchanged instead.
            return CreateScriptableVarAutoBinding(binding, () => InvokeListenerWithAllElements(listener), bindingMode,
                callMode);
        }

        public ScriptableVarAutoBinding AutoBindElementAddedListener(
            Action listener,
            ScriptableVarUtils.AutoBindingMode bindingMode = ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY,
            ScriptableVarUtils.CallMode callMode = ScriptableVarUtils.CallMode.NEVER
        )
        {
            var binding = BindElementAddedListener(listener, callMode == ScriptableVarUtils.CallMode.ON_BIND ||
                                                             callMode ==
                                                             ScriptableVarUtils.CallMode.ON_BIND_AND_ON_ENABLE);
            return CreateScriptableVarAutoBinding(binding, listener, bindingMode, callMode);
        }
        
        #endregion

        #region BindElementRemovedListener

        public virtual IRelayBinding BindElementRemovedListener(Action<T> listener, bool callNow = false) =>
            variable.BindElementRemovedListener(listener, callNow);

        public virtual IRelayBinding BindElementRemovedListener(Action listener, bool callNow = false) =>
            variable.BindElementRemovedListener(listener, callNow);

        // Auto Bind
        public ScriptableVarAutoBinding AutoBindElementRemovedListener(
            Action<T> listener,
            ScriptableVarUtils.AutoBindingMode bindingMode = ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY,
            ScriptableVarUtils.CallMode callMode = ScriptableVarUtils.CallMode.NEVER
        )
        {
            var binding = BindElementRemovedListener(listener, callMode == ScriptableVarUtils.CallMode.ON_BIND ||
                                                               callMode ==
                                                               ScriptableVarUtils.CallMode.ON_BIND_AND_ON_ENABLE);
            // Replaying a removed listener also walks the elements present at that moment, not the
            // ones that were removed.
            return CreateScriptableVarAutoBinding(binding, () => InvokeListenerWithAllElements(listener), bindingMode,
                callMode);
        }

        public ScriptableVarAutoBinding AutoBindElementRemovedListener(
            Action listener,
            ScriptableVarUtils.AutoBindingMode bindingMode = ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY,
            ScriptableVarUtils.CallMode callMode = ScriptableVarUtils.CallMode.NEVER
        )
        {
            var binding = BindElementRemovedListener(listener, callMode == ScriptableVarUtils.CallMode.ON_BIND ||
                                                               callMode ==
                                                               ScriptableVarUtils.CallMode.ON_BIND_AND_ON_ENABLE);
            return CreateScriptableVarAutoBinding(binding, listener, bindingMode, callMode);
        }

        #endregion
        
        /// <summary>
        /// Entry 0 of the serialized array drives element-added and entry 1 drives element-removed;
        /// each enabled entry is auto-bound with its own binding and call modes.
        /// </summary>
        private void Setup()
        {
            if (unityEventData[0].useUnityEvent)
            {
                AutoBindElementAddedListener(
                    GetUnityEventInvoke(0),
                    unityEventData[0].bindingMode,
                    unityEventData[0].callMode);
            }

            if (unityEventData[1].useUnityEvent)
            {
                AutoBindElementRemovedListener(
                    GetUnityEventInvoke(1),
                    unityEventData[1].bindingMode,
                    unityEventData[1].callMode);
            }
        }

        public void OnBeforeSerialize() { }

        /// <summary>
        /// Setup is queued only when at least one entry is enabled, so an empty array or an array
        /// of disabled entries never reaches Setup.
        /// </summary>
        public void OnAfterDeserialize()
        {
            // Doing a setup for each of the events.
            // The setup must not be done here, because some things such as demo caller source are initialized after all OnAfterDeserialize calls are run, but before any Awake calls.
            if (unityEventData.Any(x => x.useUnityEvent))
                PropertySetupHelper.RequestSetup(new BindData(owner, Setup));
        }

        /// <summary>
        /// Count is read on each pass and elements are fetched by index, so the listener sees them
        /// in index order; an empty collection produces no call.
        /// </summary>
        private void InvokeListenerWithAllElements(Action<T> listener)
        {
            for (var i = 0; i < variable.Count; i++)
            {
                listener(variable.Get(i));
            }
        }
    }

    /// <summary>
    /// Non-generic base giving the collection properties a common type below GenericVarProperty.
    /// </summary>
    public class BaseCollectionVarProperty : GenericVarProperty
    {
    }
}

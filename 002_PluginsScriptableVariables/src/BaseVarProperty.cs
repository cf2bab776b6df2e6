/*
 * Wraps a serialized scriptable variable holding one value so a component can read its relay,
 * reset it and bind listeners, either directly or through auto bindings on the owner's object.
 * After deserialization it queues Setup when any serialized Unity event entry is enabled. Setup
 * then auto-binds, for every enabled entry, the listener a subclass returns for that entry's
 * index.
 */
using System;
using System.Linq;
using Sigtrap.Relays;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    [Serializable]
    public abstract class BaseVarProperty<T, TVar> : BaseVarProperty, ISerializationCallbackReceiver where TVar : ScriptableVar<T>
    {
        [SerializeField] [UsedImplicitly]
        protected TVar variable;

        // The array of structs for each event type, which are later assigned to events in code. 
        [SerializeField]
        private UnityEventData[] unityEventData = new UnityEventData[0];

        /// <summary>
        /// Called by Setup with each array index whose entry is enabled; the returned listener
        /// receives the variable's value.
        /// </summary>
        protected abstract Action<T> GetUnityEventInvoke(int index);

        #region Read/Write

        public virtual IRelayLink<T> Relay => variable.Relay;

        #endregion

        public void ResetValue()
        {
            variable.ResetValue();
        }

        #region Bind

        public virtual IRelayBinding BindListener(Action<T> listener, bool callNow = false) =>
            variable.BindListener(listener, callNow);

        public virtual IRelayBinding BindListener(Action listener, bool callNow = false) =>
            variable.BindListener(listener, callNow);

        #endregion

        #region Auto Bind

        public ScriptableVarAutoBinding AutoBindListener(
            Action<T> listener, 
            ScriptableVarUtils.AutoBindingMode bindingMode = ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY, 
            ScriptableVarUtils.CallMode callMode = ScriptableVarUtils.CallMode.NEVER
        )
        {
            var binding = BindListener(listener, callMode == ScriptableVarUtils.CallMode.ON_BIND || callMode == ScriptableVarUtils.CallMode.ON_BIND_AND_ON_ENABLE);
            // The replay wrapper reads variable.Value when it runs, so it passes the value current
            // at that moment rather than the one at bind time.
            return CreateScriptableVarAutoBinding(binding, () => listener(variable.Value), bindingMode, callMode);
        }

        public ScriptableVarAutoBinding AutoBindListener(
            Action listener,
            ScriptableVarUtils.AutoBindingMode bindingMode = ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY,
            ScriptableVarUtils.CallMode callMode = ScriptableVarUtils.CallMode.NEVER
        )
        {
            var binding = BindListener(listener, callMode == ScriptableVarUtils.CallMode.ON_BIND || callMode == ScriptableVarUtils.CallMode.ON_BIND_AND_ON_ENABLE);
            return CreateScriptableVarAutoBinding(binding, listener, bindingMode, callMode);
        }

        #endregion

        /// <summary>
        /// Walks the whole array, so any number of entries is handled; e.g. entries 0 and 2 enabled
        /// give two auto bindings, built from indexes 0 and 2.
        /// </summary>
        protected virtual void Setup()
        {
            for (var i = 0; i < unityEventData.Length; i++)
            {
                if (unityEventData[i].useUnityEvent)
                    AutoBindListener(GetUnityEventInvoke(i), unityEventData[i].bindingMode, unityEventData[i].callMode);
            }
        }

        public void OnBeforeSerialize() { }

        public void OnAfterDeserialize()
        {
            // Doing a setup for each of the events.
            // The setup must not be done here, because some things such as demo caller source are initialized after all OnAfterDeserialize calls are run, but before any Awake calls.
            if (unityEventData.Any(x => x.useUnityEvent)) PropertySetupHelper.RequestSetup(new BindData(owner, Setup));
        }
    }

    /// <summary>
    /// Non-generic base giving the single-value properties a common type.
    /// </summary>
    public abstract class BaseVarProperty : GenericVarProperty
    {
    }
}

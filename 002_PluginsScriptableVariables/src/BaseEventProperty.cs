/*
 * Wraps a serialized event variable so a component can bind parameterless listeners to it, either
 * directly or through an auto binding tied to the owner's object. A serialized Unity event,
 * together with its binding settings, can be hooked up as one such listener. After deserialization
 * the property queues Setup through the setup helper, and Setup auto-binds the Unity event's
 * Invoke.
 */
using System;
using Sigtrap.Relays;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace Plugins.ScriptableVariables
{
    [Serializable]
    public class BaseEventProperty : GenericVarProperty, ISerializationCallbackReceiver
    {
        [SerializeField] [UsedImplicitly]
        protected EventVar variable;

        #region Unity Event
        
        [SerializeField]
        private UnityEventData unityEventData;

        [SerializeField] [UsedImplicitly]
        private UnityEvent unityEvent;

        [SerializeField] 
        private string unityEventName = "On Event Dispatched";
        
        #endregion

        #region Read/Write
        
        public virtual IRelayLink Relay => variable.Relay;
        
        /// <summary>
        /// Binds straight on the variable; being virtual, a subclass can redirect binding
        /// elsewhere.
        /// </summary>
        public virtual IRelayBinding BindListener(Action listener, bool callNow = false) => 
            variable.BindListener(listener, callNow);
        
        #endregion

        #region Auto Bind
        
        public ScriptableVarAutoBinding AutoBindListener(
            Action listener, 
            ScriptableVarUtils.AutoBindingMode bindingMode = ScriptableVarUtils.AutoBindingMode.AWAKE_DESTROY, 
            ScriptableVarUtils.CallMode callMode = ScriptableVarUtils.CallMode.NEVER
        )
        {
            var binding = BindListener(listener, callMode == ScriptableVarUtils.CallMode.ON_BIND || callMode == ScriptableVarUtils.CallMode.ON_BIND_AND_ON_ENABLE);
            // listener.Invoke becomes the action the auto binding keeps; callNow is true for the
            // same two call modes as in the other properties.
            return CreateScriptableVarAutoBinding(binding, listener.Invoke, bindingMode, callMode);
        }
        
        #endregion

        private void Setup()
        {
            // Forwards the variable's dispatches to the serialized Unity event under the
            // configured binding and call modes.
            AutoBindListener(unityEvent.Invoke, unityEventData.bindingMode, unityEventData.callMode);
        }

        public void OnBeforeSerialize() { }

        public void OnAfterDeserialize()
        {
            try
            {
                // Doing a setup for each of the events.
                // The setup must not be done here, because some things such as demo caller source are initialized after all OnAfterDeserialize calls are run, but before any Awake calls.
                if (unityEventData.useUnityEvent)
                    PropertySetupHelper.RequestSetup(new BindData(owner, Setup));
            }
            catch (Exception)
            {
            }
        }
    }
}

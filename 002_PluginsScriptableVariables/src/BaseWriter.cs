using System;
using Sigtrap.Relays;
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    /// <summary>
    /// Value, Dispatch and bindings go to the shared asset or, with useLocalValue, to a serialized
    /// local value and a private relay. The flag is read on every call.
    /// </summary>
    [Serializable]
    public abstract class BaseWriter<T, TVar> : BaseVarProperty<T, TVar> where TVar : ScriptableVar<T>
    {
        [SerializeField] [UsedImplicitly]
        private T localValue;

        [SerializeField]
        private bool useLocalValue;
        
        private readonly Relay<T> relay = new Relay<T>();

        #region Write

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

        public T Value
        {
            // The getter follows the flag. Toggling useLocalValue switches between two values that
            // are kept separately.
            get => useLocalValue ? localValue : variable.Value;
            set
            {
                if (useLocalValue)
                {
                    // Setting the local value always dispatches, even when the new value equals
                    // the old one.
                    localValue = value;
                    DispatchLocal();
                }
                else variable.Value = value;
            }
        }
        
        #endregion

        #region Read/Write

        public override IRelayLink<T> Relay => 
            // if we're not using a local value, then let it operate on the serialized variable
            !useLocalValue ? base.Relay 
                // if we are using a local value, then get the relay link for this local instance
                : relay;

        public override IRelayBinding BindListener(Action<T> listener, bool callNow = false) =>
            // if we're not using a local value, let it operate on the serialized variable
            !useLocalValue ? base.BindListener(listener, callNow) 
                // if we're using a local value, let it operate on the local reference
                : BindLocalListener(listener, callNow);

        public override IRelayBinding BindListener(Action listener, bool callNow = false) =>
            // if we're not using a local value, let it operate on the serialized variable
            !useLocalValue ? base.BindListener(listener, callNow) 
                // if we're using a local value, let it operate on the local reference
                : BindLocalListener(listener, callNow);
        
        #endregion
        
        #region Local Functions

        [UsedImplicitly]
        protected void DispatchLocal()
        {
            // Sends the current local value to every local listener.
            relay.Dispatch(localValue);
        }

        private IRelayBinding BindLocalListener(Action<T> listener, bool callNow = false)
        {
            // This path runs only with useLocalValue set, so Value here is the local value.
            if (callNow) listener(Value);
            return relay.BindListener(listener);
        }

        private IRelayBinding BindLocalListener(Action listener, bool callNow = false)
        {
            if (callNow) listener();
            // The relay stores a new wrapper lambda, so only the returned binding can remove this
            // subscription.
            return relay.BindListener(_ => listener());
        }

        #endregion
    }
}

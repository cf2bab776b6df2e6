using System;
using Sigtrap.Relays;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace Plugins.ScriptableVariables
{
    /// <summary>
    /// When useLocalValue is set, dispatching and binding use a private relay and never reach the
    /// shared asset.
    /// </summary>
    [Serializable]
    public class EventWriter : BaseEventProperty
    {
        [SerializeField] 
        private bool useLocalValue;

        /// <summary>
        /// Private and without SerializeField, so Unity does not serialize it. Local bindings exist
        /// only in memory for this instance.
        /// </summary>
        private readonly Relay relay = new Relay();
        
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
        
        public override IRelayLink Relay => 
            // if we're not using a local value, then get the relay from the variable
            !useLocalValue ? base.Relay 
                // if we are using a local value, then get the relay link for this local instance
                : relay;

        /// <summary>
        /// The flag is read at bind time. A listener stays on the relay it was bound to if
        /// useLocalValue changes later.
        /// </summary>
        public override IRelayBinding BindListener(Action listener, bool callNow = false) => 
            // if we're not using a local value, then bind for the variable instance
            !useLocalValue ? base.BindListener(listener, callNow) 
                // if we are using a local value, then do a local bind
                : BindLocalListener(listener, callNow);
        
        #region Local Functions
        
        [UsedImplicitly]
        protected void DispatchLocal()
        {
            relay.Dispatch();
        }

        private IRelayBinding BindLocalListener(Action listener, bool callNow = false)
        {
            // callNow runs the listener before it is bound, so a dispatch from inside that call
            // does not reach it.
            if (callNow) listener();
            return relay.BindListener(listener);
        }
        
        #endregion
    }
}

/*
 * Shared base that ties auto bindings to the owner component's game object, reusing that object's
 * AutobindingHelper or adding one on first use.
 */
using System;
using Sigtrap.Relays;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    [Serializable]
    public abstract class GenericVarProperty
    {
        [SerializeField]
        protected Component owner;
        
        private GameObject GameObject => owner.gameObject;
        
        private AutobindingHelper GetOrCreateLifeCycle(GameObject gameObject)
        {
            if (!gameObject.TryGetComponent<AutobindingHelper>(out var lifeCycle))
            {
                return gameObject.AddComponent<AutobindingHelper>();
            }

            return lifeCycle;
        }
        
        /// <summary>
        /// Each call builds a new ScriptableVarAutoBinding, while repeated calls on one object
        /// share the same helper component.
        /// </summary>
        protected ScriptableVarAutoBinding CreateScriptableVarAutoBinding(
            IRelayBinding relayBinding, Action listener,
            ScriptableVarUtils.AutoBindingMode bindingMode, ScriptableVarUtils.CallMode callMode)
        {
            return new ScriptableVarAutoBinding(relayBinding, bindingMode, callMode, GetOrCreateLifeCycle(GameObject), listener);
        }
    }
}

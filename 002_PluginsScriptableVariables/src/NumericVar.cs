/*
 * Numeric source backed by a scriptable variable. While enabled, it binds a listener to the
 * variable and re-raises each change as OnValueChanged. Subclasses turn the variable's value into
 * float and int.
 */
using System;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public abstract class NumericVar<T, TVar> : NumericComponent where TVar : ScriptableVar<T>
    {
        [SerializeField]
        protected TVar var;
        public override Action OnValueChanged { get; set; }
        private Sigtrap.Relays.IRelayBinding binding;

        public override string Name => ScriptableVarUtils.GetVarName(var);

        public override bool ValueAssigned => var != null;

        private void InvokeOnValueChanged()
        {
            OnValueChanged?.Invoke();
        }

        private void OnEnable()
        {
            Subscribe();
        }

        private void OnDisable()
        {
            UnSubscribe();
        }

        public void Subscribe()
        {
            // With no variable set the binding is null, so UnSubscribe does nothing.
            binding = var?.BindListener(InvokeOnValueChanged, false);
        }

        public void UnSubscribe()
        {
            binding?.Enable(false);
        }
    }
}

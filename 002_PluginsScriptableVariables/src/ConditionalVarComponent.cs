/*
 * Base for variable components computed at runtime. They bind and unbind in response to
 * ResetHelper's bind and unbind events rather than on their own. On a bind event the component
 * subscribes only if CanBind holds, and if checkOnEnable is set it also computes the value at
 * once.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public abstract class ConditionalVarComponent<T, TVar> : VarComponent<T, TVar>
        where TVar : ScriptableVar<T>
    {
        [SerializeField]
        private bool checkOnEnable = true;

        protected abstract bool CanBind { get; }

        protected abstract void Subscribe();
        protected abstract void Unsubscribe();
        protected abstract void CalculateRuntimeValue();

        private void OnEnable()
        {
            ResetHelper.Instance.bindListener += Bind;
            ResetHelper.Instance.unbindListener += Unsubscribe;
        }

        private void OnDisable()
        {
            ResetHelper.Instance.bindListener -= Bind;
            ResetHelper.Instance.unbindListener -= Unsubscribe;
        }

        private void Bind()
        {
            if (!CanBind)
                return;
            Subscribe();
            if (checkOnEnable)
                CalculateRuntimeValue();
        }
    }
}

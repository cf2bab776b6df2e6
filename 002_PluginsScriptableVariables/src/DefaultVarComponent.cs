/*
 * Component that holds a default for its owner variable and writes it back into the variable. With
 * resetOnSceneChange set, it waits for ResetHelper's reset event; otherwise it resets once when
 * enabled. SetAsDefault copies the current value into the default.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class DefaultVarComponent<T, TVar> : VarComponent<T, TVar>, IResetable where TVar : ScriptableVar<T>
    {
        [SerializeField]
        protected T defaultValue;
        [SerializeField]
        private bool resetOnSceneChange = true;
        [UsedImplicitly]
        public void ResetValue()
        {
            Value = defaultValue;
        }

        [UsedImplicitly]
        protected void SetAsDefault()
        {
            defaultValue = Value;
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

        public void OnDisable()
        {
            ResetHelper.Instance.resetRuntimeValue -= ResetValue;
        }
    }
}

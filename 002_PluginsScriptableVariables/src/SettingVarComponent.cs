using UnityEngine;
using JetBrains.Annotations;

namespace Plugins.ScriptableVariables
{
    /// <summary>
    /// Like the default component, but the default is stored as a persisted setting keyed by
    /// instance id.
    /// </summary>
    public abstract class SettingVarComponent<T, TVar> : VarComponent<T, TVar>, IResetable
        where TVar : ScriptableVar<T>
    {

		[SerializeField]
        protected T defaultValue;

        [SerializeField]
        private bool resetOnSceneChange = true;

        /// <summary>
        /// Must read back the text that ToString wrote for T.
        /// </summary>
        protected abstract T ParseString(string value);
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

        [UsedImplicitly]
        private void LoadDefaultValue()
        {
            // The key is the instance id, so a stored entry matches only the same object instance.
            var key = GetInstanceID();
            if (SettingsHelper.Exists(key))
            {
                // A stored setting overrides the serialized default.
                defaultValue = ParseString(SettingsHelper.GetValue(key));
            }
            else
            {
                // The first run stores the serialized default; it needs defaultValue not to be
                // null.
                SettingsHelper.CreateEntry(key, defaultValue.ToString(), ScriptableVarUtils.GetVarName(ownerVar));
            }
        }

        public void OnEnable()
        {
            // Loads before resetting, so the reset applies the stored setting.
            LoadDefaultValue();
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

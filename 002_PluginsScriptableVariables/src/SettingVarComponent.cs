using UnityEngine;
using JetBrains.Annotations;

namespace Plugins.ScriptableVariables
{
    /// <summary>
    /// Like the default component, but the default is stored as a persisted setting keyed by the
    /// owner variable's name.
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

        /// <summary>
        /// Built from the asset name, which stays the same from one start of the game to the next.
        /// </summary>
        private int Key
        {
            get
            {
                var key = 0;
                foreach (var c in ownerVar.name)
                    key = key * 31 + c;
                return key;
            }
        }

        [UsedImplicitly]
        public void ResetValue()
        {
            Value = defaultValue;
        }

        [UsedImplicitly]
        protected void SetAsDefault()
        {
            defaultValue = Value;
            SettingsHelper.SetValue(Key, defaultValue.ToString());
        }

        [UsedImplicitly]
        private void LoadDefaultValue()
        {
            var key = Key;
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

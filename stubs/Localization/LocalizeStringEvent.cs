// Stand-in for Unity Localization's LocalizeStringEvent component (the package can't be had here).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Localization.Components
{
    /// While enabled it hands StringReference's string to OnUpdateString: at once, and on every
    /// RefreshString. The format arguments (objects set in the inspector) become the string's
    /// Arguments when it is enabled, so "{Current}" reads their Current property.
    public class LocalizeStringEvent : MonoBehaviour
    {
        [SerializeField] private LocalizedString m_StringReference = new LocalizedString();
        [SerializeField] private List<Object> m_FormatArguments = new List<Object>();
        [SerializeField] private UnityEvent<string> m_UpdateString = new UnityEvent<string>();

        public LocalizedString StringReference => m_StringReference;

        public UnityEvent<string> OnUpdateString => m_UpdateString;

        private void OnEnable()
        {
            if (m_FormatArguments.Count > 0)
            {
                m_StringReference.Arguments = new List<object>(m_FormatArguments);
            }

            m_StringReference.StringChanged += UpdateString;
        }

        private void OnDisable() => m_StringReference.StringChanged -= UpdateString;

        private void UpdateString(string value) => m_UpdateString.Invoke(value);
    }
}

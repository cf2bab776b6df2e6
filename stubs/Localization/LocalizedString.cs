// Stand-in for Unity Localization's LocalizedString, Locale and LocaleIdentifier (the package can't be had here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization
{
    /// A table and an entry, resolved in the selected locale (null when that fails) and formatted
    /// with Arguments as a smart string: {0} is Arguments[0], {Name} the first argument's property
    /// or field called Name.
    [Serializable]
    public class LocalizedString
    {
        public delegate void ChangeHandler(string value);

        private static readonly Regex Placeholder = new Regex("\\{([^{}:]+)\\}");

        [SerializeField] private TableReference m_TableReference;
        [SerializeField] private TableEntryReference m_TableEntryReference;
        private ChangeHandler changeHandler;

        public LocalizedString()
        {
        }

        public LocalizedString(TableReference tableReference, TableEntryReference entryReference)
        {
            m_TableReference = tableReference;
            m_TableEntryReference = entryReference;
        }

        public bool IsEmpty => string.IsNullOrEmpty(m_TableReference.TableCollectionName) || string.IsNullOrEmpty(m_TableEntryReference.Key);
        public IList<object> Arguments { get; set; }

        /// A new handler gets the current string at once, as it does when the string has loaded.
        public event ChangeHandler StringChanged
        {
            add
            {
                changeHandler += value;
                value(GetLocalizedString());
            }
            remove => changeHandler -= value;
        }

        public string GetLocalizedString()
        {
            var format = LocalizationSettings.StringDatabase.GetLocalizedString(m_TableReference, m_TableEntryReference);
            if (format == null || Arguments == null || Arguments.Count == 0)
            {
                return format;
            }

            // Every entry is formatted as a smart string here, while Unity Localization applies
            // Smart Format only to entries marked Smart and runs plain entries through
            // string.Format.
            return Placeholder.Replace(format, m => Resolve(m.Groups[1].Value, out var value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : m.Value);
        }

        public bool RefreshString()
        {
            changeHandler?.Invoke(GetLocalizedString());
            return changeHandler != null;
        }

        private bool Resolve(string name, out object value)
        {
            value = null;
            if (int.TryParse(name, out int index))
            {
                if (index < Arguments.Count)
                {
                    value = Arguments[index];
                }

                return index < Arguments.Count;
            }

            foreach (var argument in Arguments)
            {
                var type = argument?.GetType();
                var property = type?.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                var field = type?.GetField(name, BindingFlags.Public | BindingFlags.Instance);
                if (property != null || field != null)
                {
                    value = property != null ? property.GetValue(argument) : field.GetValue(argument);
                    return true;
                }
            }

            return false;
        }
    }

    public class Locale
    {
        public LocaleIdentifier Identifier { get; set; }

        public static Locale CreateLocale(string code) => new Locale { Identifier = new LocaleIdentifier(code) };

        public override string ToString() => Identifier.Code;
    }

    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code) => Code = code;

        public string Code { get; }
    }
}

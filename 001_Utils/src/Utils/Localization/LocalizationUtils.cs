using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

namespace Utils.Localization
{
    /// <summary>
    /// Synchronous access to the selected locale and its strings.
    /// </summary>
    public static class LocalizationUtils
    {
        /// <summary>
        /// The selected locale's code, a culture name such as "en-GB".
        /// </summary>
        public static string CurrentLocalizationCode => LocalizationSettings.SelectedLocale.Identifier.Code;

        public static string GetLocalizedStringImmediate(LocalizedString localizedString)
        {
            return GetLocalizedStringImmediate(localizedString, string.Empty);
        }

        /// <summary>
        /// The entry's text in the selected locale; an empty reference or an unresolved entry gives
        /// the fallback.
        /// </summary>
        public static string GetLocalizedStringImmediate(LocalizedString localizedString, string fallback)
        {
            if (localizedString.IsEmpty)
            {
                return fallback;
            }
            string text = localizedString.GetLocalizedString();
            return string.IsNullOrEmpty(text) ? fallback : text;
        }
    }
}

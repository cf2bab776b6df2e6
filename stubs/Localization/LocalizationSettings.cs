// Stand-in for Unity Localization's LocalizationSettings and LocalizedStringDatabase (the package can't be had here).
// Host side (what the project's localization settings and table assets are in the editor):
//   Locale en = LocalizationSettings.AddLocale("en");                 registers a locale (or returns the one with that code);
//                                                                     the first one registered is selected
//   StringTable mails = LocalizationSettings.AddTable("Mails", "en"); the "Mails" table of locale "en" (registers the locale too)
//   mails.AddEntry("subject_1", "Hello");                             adds or replaces an entry
//   LocalizationSettings.SelectedLocale = LocalizationSettings.AddLocale("de");   selects a locale
//   LocalizationSettings.Reset();                                     forgets every locale, table and the selection
// Nothing is loaded asynchronously: strings resolve at once in the selected locale, null when unresolved.
using System.Collections.Generic;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization.Settings
{
    public static class LocalizationSettings
    {
        private static readonly List<Locale> Locales = new List<Locale>();

        public static Locale SelectedLocale { get; set; }

        public static LocalizedStringDatabase StringDatabase { get; } = new LocalizedStringDatabase();

        public static Locale AddLocale(string code)
        {
            var locale = Locales.Find(l => l.Identifier.Code == code);
            if (locale == null)
            {
                locale = Locale.CreateLocale(code);
                Locales.Add(locale);
            }

            SelectedLocale ??= locale;
            return locale;
        }

        public static StringTable AddTable(string tableName, string localeCode) => StringDatabase.AddTable(tableName, AddLocale(localeCode));

        public static void Reset()
        {
            Locales.Clear();
            SelectedLocale = null;
            StringDatabase.Clear();
        }
    }

    public class LocalizedStringDatabase
    {
        private readonly Dictionary<(string, string), StringTable> tables = new Dictionary<(string, string), StringTable>();

        /// The table of the locale (the selected one by default), null if the host added none.
        public StringTable GetTable(TableReference tableReference, Locale locale = null)
        {
            locale ??= LocalizationSettings.SelectedLocale;
            return locale != null && tables.TryGetValue((tableReference.TableCollectionName, locale.Identifier.Code), out var table) ? table : null;
        }

        public string GetLocalizedString(TableReference tableReference, TableEntryReference tableEntryReference, Locale locale = null)
        {
            return GetTable(tableReference, locale)?.GetEntry(tableEntryReference.Key)?.Value;
        }

        internal StringTable AddTable(string tableName, Locale locale)
        {
            var key = (tableName, locale.Identifier.Code);
            if (!tables.TryGetValue(key, out var table))
            {
                tables[key] = table = new StringTable();
            }

            return table;
        }

        internal void Clear() => tables.Clear();
    }
}

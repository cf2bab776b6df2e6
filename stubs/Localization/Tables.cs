// Stand-in for Unity Localization's table types: TableReference, TableEntryReference, StringTable (the package can't be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Localization.Tables
{
    /// A table by its collection name.
    [Serializable]
    public struct TableReference
    {
        [SerializeField] private string m_TableCollectionName;

        public string TableCollectionName => m_TableCollectionName;

        public static implicit operator TableReference(string tableCollectionName) => new TableReference { m_TableCollectionName = tableCollectionName };
    }

    /// An entry by its key.
    [Serializable]
    public struct TableEntryReference
    {
        [SerializeField] private string m_Key;

        public string Key => m_Key;

        public static implicit operator TableEntryReference(string key) => new TableEntryReference { m_Key = key };
    }

    /// One locale's entries of a table; the host fills it (see LocalizationSettings).
    public class StringTable
    {
        private readonly Dictionary<string, StringTableEntry> entries = new Dictionary<string, StringTableEntry>();

        public StringTableEntry AddEntry(string key, string localized) => entries[key] = new StringTableEntry { Value = localized };

        public StringTableEntry GetEntry(string key) => key != null && entries.TryGetValue(key, out var entry) ? entry : null;
    }

    public class StringTableEntry
    {
        public string Value { get; set; }
    }
}

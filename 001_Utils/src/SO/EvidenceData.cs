using Utils.Localization;
using UnityEngine;
using UnityEngine.Localization;

namespace SO
{

    /// <summary>
    /// A instance of this class holds the data to a specific evidence
    /// </summary>
    [CreateAssetMenu(menuName = "EDDi/Resources and Evidences/Evidence Data")]
    public class EvidenceData : ScriptableObject
    {

        public int linkId;
        public int evidenceID;
        public LocalizedString heading;
        public CategoryType category;
        public SubcategoryType subcategory;

        /// <summary>
        /// Resolves the localized heading synchronously on every read, so callers get text in the
        /// current locale without awaiting.
        /// </summary>
        public string Heading => LocalizationUtils.GetLocalizedStringImmediate(heading);
    }
}

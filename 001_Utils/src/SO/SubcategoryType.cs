using Utils.Localization;
using UnityEngine;
using UnityEngine.Localization;

namespace SO
{

    /// <summary>
    /// A instance of this class represents a sub-category for the trash bin minogame and notebook pages.
    /// </summary>
    [CreateAssetMenu(menuName = "EDDi/Resources and Information/Sub-Category Type")]
    public class SubcategoryType : ScriptableObject
    {

        public int id;
        public LocalizedString description;

        /// <summary>
        /// Resolved synchronously on each read; the notebook uses this text as the heading of a
        /// subcategory block.
        /// </summary>
        public string Description => LocalizationUtils.GetLocalizedStringImmediate(description);
    }
}

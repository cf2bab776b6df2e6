/*
 * One notebook page for a single category, tinted in that category's colour while editing. It
 * groups added evidence into one section per subcategory and creates a section from the notebook's
 * shared prefab the first time that subcategory appears. Opening or closing the page only toggles
 * its GameObject.
 */
using SO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Notebook
{

    public class NotebookPage : MonoBehaviour
    {

        [SerializeField]
        private CategoryType type;

        [SerializeField]
        private RectTransform content;

        [SerializeField]
        private Image background;

        [SerializeField]
        private Image backgroundLeftSide;

        private readonly Dictionary<SubcategoryType, NotebookPageSubCategory> categories = new Dictionary<SubcategoryType, NotebookPageSubCategory>();

        // -- Properties --

        public CategoryType Type => type;


        // -- Unity Methods --

        private void OnValidate()
        {
            // OnValidate runs in the editor when values change, so the tint is reapplied whenever
            // the category is assigned or changed. With no category, both images keep their
            // current colour.
            if (type != null)
            {
                background.color         = type.Color;
                backgroundLeftSide.color = type.Color;
            }
        }


        // -- Methods --

        public void AddEvidence(Evidence.Evidence evidence)
        {
            // The dictionary keeps sections unique per subcategory asset, so a second evidence of
            // the same subcategory joins the existing section instead of creating a new one.
            if (!categories.TryGetValue(evidence.EvidenceData.subcategory, out NotebookPageSubCategory subCategory))
            {
                subCategory = Instantiate(Notebook.Instance.SubCategoryPrefab, content);
                subCategory.Initialize(evidence.EvidenceData.subcategory.Description);

                categories.Add(evidence.EvidenceData.subcategory, subCategory);
            }

            subCategory.AddEvidence(evidence);
        }

        /// <summary>
        /// Open or close the notebook page
        /// </summary>
        /// <param name="isOpen">true = open, false = close</param>
        public void Open(bool isOpen) => gameObject.SetActive(isOpen);
    }
}

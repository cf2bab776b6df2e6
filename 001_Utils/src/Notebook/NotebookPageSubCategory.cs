/*
 * A foldable group on a notebook page that holds evidence objects under a header and shows how
 * many it holds. AddEvidence moves an evidence transform into the content container and marks this
 * group as the evidence's current subcategory. It then tells the previous group to drop the
 * evidence, so each evidence is counted by one group at a time. A group hides itself when its list
 * becomes empty. Initialize has to run before any counter update, since it saves the counter's
 * starting text as the pattern.
 */
using System;
using System.Collections.Generic;
using TMPro;
using Utils.Audio;
using Utils.Moduls;
using UnityEngine;
using UnityEngine.UI;

namespace Notebook
{
    public class NotebookPageSubCategory : MonoBehaviour
    {
        #region Inspector Fields

        [SerializeField] private TextMeshProUGUI header;
        [SerializeField] private TextMeshProUGUI counter;
        [SerializeField] private RectTransform content;
        [SerializeField] private OneShotAudio onFoldIn;
        [SerializeField] private OneShotAudio onFoldOut;
        [SerializeField] private VfxScaleModule onFoldScale;

        #endregion

        #region Fields

        private readonly List<Evidence.Evidence> evidencesInCategory = new List<Evidence.Evidence>();

        /// <summary>
        /// Saved from the counter's text in Initialize, then passed to SetText together with the
        /// evidence count.
        /// </summary>
        private string counterTextPattern;

        #endregion
        public void Initialize(string name)
        {
            //Set the header name
            header.text = name;
            counterTextPattern = counter.text;
            SetActive(true);
        }

        public void ToggleFold()
        {
            // Hidden content folds out and visible content folds in.
            Fold(!content.gameObject.activeSelf);
        }
        
        public void Fold(bool foldedOut)
        {
            content.gameObject.SetActive(foldedOut);
            AudioManager.Instance.Play(foldedOut ? onFoldOut : onFoldIn);
            onFoldScale.Scale(false);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void AddEvidence(Evidence.Evidence evidence)
        {
            SetActive(true);
            
            // Both values are read before reparenting, because SetParent and the
            // CurrentSubCategory assignment below overwrite them.
            NotebookPageSubCategory oldParentCategory = evidence.CurrentSubCategory;
            Transform oldParent = evidence.transform.parent;
            
            //Add the evidence component to the subcategory, keeping its local scale
            evidence.transform.SetParent(content, false);
            // This group's layout is rebuilt right away to take the new child into account.
            LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
            evidence.CurrentSubCategory = this;
            evidencesInCategory.Add(evidence);
            
            //Refresh the layout of the old parent group
            if (oldParent != null)
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(oldParent as RectTransform);
            }
            
            //Remove it from the old category if present
            if (oldParentCategory != null)
            {
                // If the evidence was already in this group, Add appends a second entry and
                // List.Remove deletes the first, so the count does not change.
                oldParentCategory.RemoveEvidence(evidence);
            }

            UpdateCounter();
        }

        private void RemoveEvidence(Evidence.Evidence evidence)
        {
            evidencesInCategory.Remove(evidence);
            // The group hides once its last evidence is removed.
            SetActive(evidencesInCategory.Count > 0);
            UpdateCounter();
        }

        private void UpdateCounter()
        {
            counter.SetText(counterTextPattern, evidencesInCategory.Count);
        }
    }
}

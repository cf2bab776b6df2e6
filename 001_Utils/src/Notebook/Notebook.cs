/*
 * Keeps one notebook UI that turns exposed evidence data into evidence objects and files each one
 * on the page for its category. Awake fills lookup tables that map category types to pages and to
 * navigation buttons. While the book is closed, the first exposed evidence plays an opening
 * animation. Evidence exposed after that is added straight away with a short punch-scale tween.
 * Each evidence object created here reports deletion and recycling back through events, which move
 * it to the trash page or back to its category page.
 */
using System;
using System.Collections.Generic;
using Evidence;
using Plugins.ScriptableVariables;
using SO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils.Audio;
using DG.Tweening;

namespace Notebook
{
    public class Notebook : MonoBehaviour
    {
        #region Inspector Fields

        /// <summary>
        /// Set to true only when the opening sequence in OpenBook completes.
        /// </summary>
        [SerializeField] private BoolWriter changeCameraToOrtho;
        [SerializeField] private RectTransform coverPage;
        [SerializeField] private Evidence.Evidence evidencePrefab;
        [SerializeField] private NotebookPageSubCategory subCategoryPrefab;
        [SerializeField] private CategoryType trashCategory;
        [SerializeField] private RectTransform pagesContainer;
        [SerializeField] private OneShotAudio onEvidenceExposed;
        [SerializeField] private NotebookPage[] pages;

        #endregion

        #region Fields

        private Tween onEvidenceExposedTween;
        private readonly Dictionary<CategoryType, NotebookPage> pagesLookupTable = new Dictionary<CategoryType, NotebookPage>();
        private readonly Dictionary<CategoryType, NotebookPageNavigationButton> buttonLookupTable = new Dictionary<CategoryType, NotebookPageNavigationButton>();
        private bool isOpen;

        #endregion

        #region Properties

        public static Notebook Instance { get; private set; }
        public NotebookPageSubCategory SubCategoryPrefab => subCategoryPrefab;
        public RectTransform RectTransform { get; private set; }

        #endregion

        /// <summary>
        /// Refreshes the pages array in the editor from every NotebookPage under pagesContainer,
        /// inactive ones included.
        /// </summary>
        private void OnValidate()
        {
            if (pagesContainer != null)
            {
                pages = pagesContainer.GetComponentsInChildren<NotebookPage>(true);
            }
        }

        private void Awake()
        {
            // A second instance destroys its own game object and skips all setup, so Instance
            // stays the first notebook.
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            
            Instance = this;
            
            RectTransform = transform as RectTransform;
            
            // Pages with a null Type are left out, and each type may sit on only one page, because
            // Dictionary.Add throws on a duplicate key.
            foreach (NotebookPage page in pages)
            {
                if (page.Type != null)
                {
                    pagesLookupTable.Add(page.Type, page);
                }
            }
            
            // Inactive buttons are included, which lets AddEvidence find and show a button that
            // starts hidden.
            foreach (NotebookPageNavigationButton button in GetComponentsInChildren<NotebookPageNavigationButton>(true))
            {
                if (button.Type != null)
                {
                    buttonLookupTable.Add(button.Type, button);
                }
            }

            // The tween is kept alive and paused so that each later evidence can Restart it: a
            // 0.025 scale punch lasting 0.2 seconds with vibrato 10.
            onEvidenceExposedTween = transform.DOPunchScale(Vector3.one * 0.025f, 0.2f, 10).SetAutoKill(false).Pause();
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void AddExposedEvidence(EvidenceData data)
        {
            //If the notebook is already open then add the new Evidence to the notebook
            if (isOpen)
            {
                AddEvidence(data);
                onEvidenceExposedTween.Restart();
            }
            else
            {
                // OpenBook also adds the evidence, so the punch tween does not play on this path.
                OpenBook(data);
            }
        }

        private void OpenBook(EvidenceData data)
        {
            // The book moves 50 left over 0.2 seconds, then 50 right over 0.2 seconds, for no net
            // move. The cover rotation is inserted at 0.2 seconds and runs 0.5 seconds, so the
            // whole sequence ends at 0.7 seconds.
            Sequence sequence = DOTween.Sequence();
            Tweener halfWayTween = transform.DOLocalMoveX(-50, 0.2f).SetRelative().SetEase(Ease.InOutBack); 
            Tweener secondHalfTween = transform.DOLocalMoveX(50, 0.2f).SetRelative();
            Tweener rotationTween = coverPage.DORotate(new Vector3(0, -180, 0), 0.5f).SetEase(Ease.Linear);

            sequence.Append(halfWayTween)
                .Append(secondHalfTween)
                .Insert(halfWayTween.Duration(), rotationTween)
                .OnComplete(() => { changeCameraToOrtho.Value = true; });

            // Set before the animation finishes, so evidence exposed during the animation takes
            // the AddEvidence path in AddExposedEvidence.
            isOpen = true;
            
            AddEvidence(data);
        }

        private void AddEvidence(EvidenceData data)
        {
            // Evidence whose category has no page is dropped before any object, button change or
            // sound is made.
            if (!pagesLookupTable.TryGetValue(data.category, out NotebookPage page))
            {
                return;
            }

            Evidence.Evidence newEvidence = Instantiate(evidencePrefab);
            // These subscriptions are what send later delete and recycle events back to this
            // notebook.
            newEvidence.OnDeleted += OnEvidenceDeleted;
            newEvidence.OnRecycled += OnEvidenceRecycled;
            newEvidence.Initialize(data);

            OpenPage(data.category);
            
            if (buttonLookupTable.TryGetValue(data.category, out NotebookPageNavigationButton button))
            {
                // The category's navigation button is shown if it is hidden, then selected.
                if (!button.gameObject.activeSelf)
                {
                    button.gameObject.SetActive(true);
                }
                
                button.Select();
            }
            
            page.AddEvidence(newEvidence);
            
            AudioManager.Instance.Play(onEvidenceExposed);
        }

        public void OpenPage(CategoryType categoryType)
        {
            if (pagesLookupTable.TryGetValue(categoryType, out NotebookPage page))
            {
                foreach (NotebookPage p in pages)
                {
                    // Pages up to the target's sibling index get true, the rest false; for
                    // example, with the target at index 2, pages 0 to 2 get Open(true) and pages 3
                    // and up get Open(false).
                    p.Open(p.transform.GetSiblingIndex() <= page.transform.GetSiblingIndex());
                }
            }
        }

        private void OnEvidenceDeleted(Evidence.Evidence evidence)
        {
            // If no page has the trash category, the deleted evidence stays where it is.
            if (pagesLookupTable.TryGetValue(trashCategory, out NotebookPage page))
            {
                page.AddEvidence(evidence);
            }
        }

        private void OnEvidenceRecycled(Evidence.Evidence evidence)
        {
            // A recycled evidence goes back to the page of its own data category and is then
            // selected.
            if (!pagesLookupTable.TryGetValue(evidence.EvidenceData.category, out NotebookPage page))
            {
                return;
            }

            page.AddEvidence(evidence);
            evidence.Select();
        }
    }
}

/*
 * Runs a multi-page textbook on a scalable desk item. Start indexes the Page children by their
 * Index, and SetPage swaps the visible page and reports the navigation state through events.
 * OnOpen, OnOpenDone and OnClose switch between the open and closed layouts. lastPage remembers
 * where reading stopped, so reopening returns there even when a closed book shows page 0. Indices
 * are expected to run from 0 to count minus one, with 0 as the cover when hasCoverPage is set.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace DeskObjects.Textbook
{
    [System.Serializable]
    public class TextbookFadeInSettings
    {
        public bool isActive;
        public Utils.Audio.OneShotAudio audio;
        public DG.Tweening.Ease ease = DG.Tweening.Ease.Linear;
        public float delay = 0.5f;
        public float duration = 1.0f;
        public Vector3 offset = new Vector3(0.0f, 500f, 0.0f);

        public void DoAnimation(Transform transform)
        {
            if (!isActive)
            {
                return;
            }
            
            Utils.Audio.AudioManager.Instance.Play(audio);
            
            // Slides from position plus offset to the current position after the delay. The true
            // argument moves the transform to the start point at once, so it is not seen in place
            // during the delay. Example: offset (0, 500, 0) starts the object 500 units higher.
            transform.DOMove(transform.position, duration).From(transform.position + offset, true).SetDelay(delay).SetEase(ease);
        }
    }
    
    [RequireComponent(typeof(ScalableDeskObject))]
    public class Textbook: MonoBehaviour
    {
        [SerializeField] private AttachmentNumber attachmentNumber;
        
        [SerializeField] private TextbookFadeInSettings fadeSettings;

        [Header("Settings")]
        [SerializeField, Tooltip("Will show the first page instead of the \"Press E to open\""), Space] private bool showPageOneWhileClosed;
        [SerializeField, Tooltip("Defines if the first page will be treated as a cover page")] private bool hasCoverPage;
        
        [Header("References")]
        [SerializeField] private Transform pagesContainer;
        [SerializeField, Space] private UnityEvent<bool> onLastPage;
        [SerializeField] private UnityEvent<bool> onCoverPage;
        [SerializeField, Space] private ScalableDeskObject scaler;
        [SerializeField] private RectTransform buttons;
        [SerializeField] private GameObject navigationButtonContainer;
        [SerializeField, Space] private Utils.Audio.OneShotAudio turnPageAudio;
        [SerializeField] private RectTransform raycastTransform;
        
        private readonly Dictionary<int,Page> pages = new Dictionary<int, Page>();
        
        private Page currentPage;
        private Page lastPage;

        private Page CoverPage => pages[0];
        
        #region Unity Callbacks
        
            private void OnValidate()
            {
                if (scaler is null)
                {
                    scaler = GetComponent<ScalableDeskObject>();
                }
            }
            
            private void Start()
            {
                // true also finds pages that start inactive, and Add throws if two pages share an
                // Index.
                var pageArray = pagesContainer.GetComponentsInChildren<Page>(true);

                foreach (var page in pageArray)
                {
                    pages.Add(page.Index, page);
                }

                foreach (var page in pages.Values)
                {
                    page.Initialize(scaler, pages.Count);
                }

                if (pages.Count > 0)
                {
                    currentPage = CoverPage;
                    // With a cover and at least two pages, opening starts at page 1; otherwise it
                    // starts at page 0, which requires a page with Index 0.
                    lastPage = hasCoverPage && pages.Count > 1 ? pages[1] : currentPage;
                    
                    currentPage.SetActive(true);
                    
                    UpdatePage();
                }
                
                fadeSettings.DoAnimation(transform);
                // Integer Random.Range gives a whole-degree tilt from -5 to 4.
                transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(-5 , 5));
                
                SetNavigationButtonsActive(false);

                InitializeAttachmentNumber();
            }

            private void InitializeAttachmentNumber()
            {
                if (attachmentNumber == null)
                {
                    return;
                }
                
                attachmentNumber.Initialize();
            }

        #endregion

        private void SetNavigationButtonsActive(bool active)
        {
            if (navigationButtonContainer != null)
            {
                navigationButtonContainer.SetActive(active);    
            }
        }
        
        public void OnOpen()
        {
            SetPage(lastPage.Index);
            
            SetNavigationButtonsActive(true);
            
            if (currentPage is DoublePage)
            {
                // Anchors from -0.5 to 1.5 make the raycast area twice the parent's width,
                // centered on it; OnClose resets them to 0..1.
                raycastTransform.anchorMin = new Vector2(-0.5f,0f);
                raycastTransform.anchorMax = new Vector2(1.5f,1f);
            }
            
            if (attachmentNumber != null)
            {
                attachmentNumber.SetActive(false);
            }
        }

        public void OnOpenDone()
        {
            if (currentPage != null)
            {
                currentPage.OnOpenDone();
            }
        }
        
        public void OnClose()
        {
            SetNavigationButtonsActive(false);

            raycastTransform.anchorMin = new Vector2(0f,0f);
            raycastTransform.anchorMax = new Vector2(1f,1f);
            
            currentPage.OnClose();

            if (attachmentNumber != null)
            {
                attachmentNumber.SetActive(true);
            }
            
            if (!showPageOneWhileClosed)
            {
                return;
            }
            
            // SetPage(0) overwrites lastPage, so the open page is kept aside and restored
            // afterward, which lets OnOpen return to it.
            var openPage = currentPage;
            
            SetPage(0);
            
            lastPage = openPage;
        }
        
        public void NextPage()
        {
            // Past the last page, SetPage finds no entry and nothing changes, though OnOpenDone
            // and the page-turn sound still run.
            SetPage(currentPage.Index + 1);
            OnOpenDone();
            Utils.Audio.AudioManager.Instance.Play(turnPageAudio);
        }

        public void PreviousPage()
        {
            // Example: on page 1 with a cover, Max(0, 1) keeps page 1, so the cover cannot be
            // reached this way.
            SetPage(Mathf.Max(currentPage.Index - 1, hasCoverPage ? 1 : 0));
            OnOpenDone();
            Utils.Audio.AudioManager.Instance.Play(turnPageAudio);
        }
        public void LastPage()
        {
            // Assumes the indices are contiguous from 0, so Count - 1 is the highest.
            SetPage(pages.Count - 1);
            OnOpenDone();
            Utils.Audio.AudioManager.Instance.Play(turnPageAudio);
        }
        public void FirstPage()
        {
            SetPage(hasCoverPage ? 1 : 0);
            OnOpenDone();
            Utils.Audio.AudioManager.Instance.Play(turnPageAudio);
        }

        private void SetPage(int index)
        {
            // An unknown index is ignored, and the current page stays shown.
            if (!pages.TryGetValue(index, out var newPage))
            {
                return;
            }
            
            if (currentPage != null)
            {
                currentPage.SetActive(false);    
            }
            
            currentPage = newPage;

            var anchorMax = buttons.anchorMax;
            // The buttons span 1.5 of the parent's width for a double page and 1 otherwise.
            anchorMax.x = currentPage is DoublePage ? 1.5f : 1f;
            buttons.anchorMax = anchorMax;
            
            currentPage.OnOpen();
            UpdatePage();

            lastPage = currentPage;
        }

        private void UpdatePage()
        {
            // Each event reports whether moving in its direction is still possible: onLastPage
            // gets false on the last page, and onCoverPage gets false on the first readable page.
            // Example: with five pages and a cover, index 1 gives true and false.
            onLastPage?.Invoke(currentPage.Index != (pages.Count - 1));
            onCoverPage?.Invoke(hasCoverPage ? currentPage.Index != 1 : currentPage.Index != 0);
        }
    }
}

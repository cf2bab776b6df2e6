/*
 * Implements a draggable notebook card for one evidence item. Initialize fills the header and
 * colours from the data and resets the deleted state. Drag callbacks report to the
 * EvidenceSelectedCursor singleton. A static field shared by all cards records the card under the
 * pointer, so on drop the dragged card can take that card's sibling position. IsDeleted switches
 * between strikethrough with a recycle button and normal text with a delete button, and raises
 * OnDeleted or OnRecycled.
 */
using System;
using DG.Tweening;
using Notebook;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils.Audio;

namespace Evidence
{
    public class Evidence : Selectable, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private OneShotAudio onDrag;
        [SerializeField] private OneShotAudio onDropAccepted;
        
        [SerializeField] private TextMeshProUGUI header;
        [SerializeField] private Image background;
        [SerializeField] private EvidenceIcon icon;
        [SerializeField] private Button deleteButton;
        [SerializeField] private Button recycleButton;

        /// <summary>
        /// Shared by every card: the card the pointer last entered. The dragged card reads it in
        /// OnEndDrag as the drop target. It is cleared when a drag starts, so only a card entered
        /// during the drag counts.
        /// </summary>
        private static Evidence hoverEvidence;

        private bool isDeleted;

        public NotebookPageSubCategory CurrentSubCategory { get; set; }
        public SO.EvidenceData EvidenceData { get; private set; }

        public event Action<Evidence> OnDeleted;
        public event Action<Evidence> OnRecycled;
        public bool IsDeleted
        {
            get => isDeleted;
            // Every assignment raises one of the two events, even when the value does not change.
            // Initialize's reset to false therefore fires OnRecycled for any listener already
            // attached.
            set
            {
                header.fontStyle = value ? FontStyles.Strikethrough : FontStyles.Normal;
                isDeleted = value;
                deleteButton.gameObject.SetActive(!isDeleted);
                recycleButton.gameObject.SetActive(isDeleted);
                
                if(isDeleted)
                    OnDeleted?.Invoke(this);
                else
                    OnRecycled?.Invoke(this);
            }
        }

        protected override void Start()
        {
            base.Start();
            
            // Forces unit scale and zero depth, so the card lies flat at normal size whatever
            // transform it was spawned with.
            var trans = transform;

            trans.localScale = Vector3.one;
            var position = trans.localPosition;
            position.z = 0;
            trans.localPosition = position;
            
            // A brief 5% scale punch over 0.2 seconds (vibrato 10, elasticity 1), then the new
            // card takes selection.
            transform.DOPunchScale(Vector3.one * 0.05f, 0.2f, 10, 1);
                
            Select();
        }

        public void Initialize(SO.EvidenceData data)
        {
            EvidenceData = data;
            header.text = data.Heading;
            IsDeleted = false;
            background.color = data.category.Color;
            icon.Initialize(data.category.Color);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            var cursor = EvidenceSelectedCursor.Instance;
            cursor.OnEvidenceSelected(this);
            cursor.OnBeginEvidenceToDrag();
            // Cleared so that a drop counts only when the pointer has entered another card during
            // the drag.
            hoverEvidence = null;
            
            AudioManager.Instance.Play(onDrag);
        }

        public void OnDrag(PointerEventData eventData)
        {
            EvidenceSelectedCursor.Instance.OnDragEvidence(eventData);
        }

        public override void OnPointerEnter(PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            icon.Hide();
            hoverEvidence = this;
        }

        public override void OnPointerExit(PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            // A drop over empty space then finds no card.
            if (hoverEvidence == this)
            {
                hoverEvidence = null;
            }
        }

        public void SetDeleted(bool isDeleted)
        {
            IsDeleted = isDeleted;
        }
        
        public void OnEndDrag(PointerEventData eventData)
        {
            EvidenceSelectedCursor.Instance.OnEndEvidenceToDrag();

            // Ends the cursor drag first, then stops if the cursor no longer holds any evidence.
            if (!EvidenceSelectedCursor.Instance.TryGetEvidence(out _)) return;

            if (hoverEvidence != null)
            {
                // Reorders only within the same parent. A card from another list ends the drop
                // here, without moving or deselecting.
                if(transform.parent != hoverEvidence.transform.parent) return;
                
                // Takes the target's sibling index, so dragging the card at index 0 onto the one
                // at index 3 puts it at 3 and moves cards 1 to 3 up by one.
                int newIndex = hoverEvidence.transform.GetSiblingIndex();

                transform.SetSiblingIndex(newIndex);
                AudioManager.Instance.Play(onDropAccepted);
            }

            // Clears selection only when this card still holds it.
            if (EventSystem.current.currentSelectedGameObject == gameObject)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }
    }
}

// Stand-in for Unity's UnityEngine.UI selectables (Selectable, Button, Toggle, Scrollbar) (the engine can't be had here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color selectedColor;
        public Color disabledColor;
        public float colorMultiplier;
        public float fadeDuration;

        public static ColorBlock defaultColorBlock => new()
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
            pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
            selectedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
            disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
            colorMultiplier = 1f,
            fadeDuration = 0.1f
        };
    }

    /// <summary>
    /// Tracks pointer and selection state from the events it receives and calls DoStateTransition
    /// whenever it re-evaluates the state.
    /// </summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler,
        IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        protected enum SelectionState
        {
            Normal,
            Highlighted,
            Pressed,
            Selected,
            Disabled
        }

        [SerializeField] private bool canInteract = true;
        [SerializeField] private ColorBlock colorBlock = ColorBlock.defaultColorBlock;
        [field: SerializeField] public Graphic targetGraphic { get; set; }

        private bool isPointerInside;
        private bool isPointerDown;
        private bool hasSelection;

        public bool interactable
        {
            get => canInteract;
            set
            {
                if (canInteract == value)
                    return;
                canInteract = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
                EvaluateAndTransition();
            }
        }

        public ColorBlock colors => colorBlock;

        public Image image => targetGraphic as Image;

        protected SelectionState currentSelectionState
        {
            get
            {
                if (!IsInteractable())
                    return SelectionState.Disabled;
                if (isPointerDown)
                    return SelectionState.Pressed;
                if (hasSelection)
                    return SelectionState.Selected;
                return isPointerInside ? SelectionState.Highlighted : SelectionState.Normal;
            }
        }

        /// <summary>
        /// Only the interactable flag counts in this stub. Unity's IsInteractable is also false
        /// when a parent CanvasGroup disallows interaction.
        /// </summary>
        public virtual bool IsInteractable() => canInteract;

        protected override void Awake()
        {
            base.Awake();
            if (targetGraphic == null)
                targetGraphic = GetComponent<Graphic>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            hasSelection = EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject;
            isPointerDown = false;
            DoStateTransition(currentSelectionState, true);
        }

        protected override void OnDisable()
        {
            // Only the flags are cleared here; the graphic keeps its last tint. Unity's OnDisable
            // also resets a colour-tint target to white at once.
            isPointerInside = false;
            isPointerDown = false;
            hasSelection = false;
            base.OnDisable();
        }

        /// <summary>
        /// Tints targetGraphic with the state's colour from colors.
        /// </summary>
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (targetGraphic == null)
                return;
            // Colour tint is always used in this stub. Unity picks by the Selectable's transition
            // setting, which can also be none, sprite swap or animation.
            var tint = state switch
            {
                SelectionState.Highlighted => colorBlock.highlightedColor,
                SelectionState.Pressed => colorBlock.pressedColor,
                SelectionState.Selected => colorBlock.selectedColor,
                SelectionState.Disabled => colorBlock.disabledColor,
                _ => colorBlock.normalColor
            };
            targetGraphic.CrossFadeColor(tint * colorBlock.colorMultiplier, instant ? 0f : colorBlock.fadeDuration, true, true);
        }

        private void EvaluateAndTransition()
        {
            if (IsActive())
                DoStateTransition(currentSelectionState, false);
        }

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting)
                return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        /// <summary>
        /// A left press on an interactable selectable also selects it.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            isPointerDown = true;
            EvaluateAndTransition();
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            isPointerDown = false;
            EvaluateAndTransition();
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            isPointerInside = true;
            EvaluateAndTransition();
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            isPointerInside = false;
            EvaluateAndTransition();
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            hasSelection = true;
            EvaluateAndTransition();
        }

        public virtual void OnDeselect(BaseEventData eventData)
        {
            hasSelection = false;
            EvaluateAndTransition();
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new();

        /// <summary>
        /// A left click on an active, interactable button invokes onClick.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
                return;
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool on;

        [field: SerializeField] public ToggleEvent onValueChanged { get; set; } = new();

        /// <summary>
        /// A change invokes onValueChanged with the new value; setting the same value does nothing.
        /// </summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        /// <summary>
        /// A left click on an active, interactable toggle flips isOn.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable())
                return;
            isOn = !isOn;
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] private float position;

        /// <summary>
        /// Scroll position from 0 to 1; content is not moved here.
        /// </summary>
        public float value
        {
            get => position;
            // Only clamps and stores the value in this stub. Unity's setter also moves the handle
            // and raises the scrollbar's onValueChanged when the value changes.
            set => position = Mathf.Clamp01(value);
        }
    }
}

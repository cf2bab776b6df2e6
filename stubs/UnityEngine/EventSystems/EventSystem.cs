// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, EventSystem, event data) (the engine can't be had here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>
    /// Holds the selection. Pointer events are not raised here: the host delivers them through
    /// EngineHost.Send.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> enabledSystems = new();

        private GameObject selected;

        /// <summary>
        /// The first enabled event system.
        /// </summary>
        public static EventSystem current => enabledSystems.Count > 0 ? enabledSystems[0] : null;

        internal static void Forget() => enabledSystems.Clear();

        public GameObject currentSelectedGameObject => selected;

        public bool alreadySelecting { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            enabledSystems.Add(this);
        }

        protected override void OnDisable()
        {
            enabledSystems.Remove(this);
            base.OnDisable();
        }

        public void SetSelectedGameObject(GameObject selected) =>
            SetSelectedGameObject(selected, new BaseEventData(this));

        /// <summary>
        /// Calls OnDeselect on the old selection, then OnSelect on the new one; a change asked
        /// for from inside those calls is ignored.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (alreadySelecting || selected == this.selected)
                return;
            alreadySelecting = true;
            try
            {
                if (this.selected != null)
                    EngineHost.Send<IDeselectHandler>(this.selected, h => h.OnDeselect(pointer));
                this.selected = selected;
                if (selected != null)
                    EngineHost.Send<ISelectHandler>(selected, h => h.OnSelect(pointer));
            }
            finally
            {
                alreadySelecting = false;
            }
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left,
            Right,
            Middle
        }

        public InputButton button;
        public int clickCount;

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}

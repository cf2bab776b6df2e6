using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Utils.Moduls
{
    /// <summary>
    /// Scales the object down while pressed and restores it on release or exit.
    /// </summary>
    [RequireComponent(typeof(EventTrigger))]
    public class ScaleOnClickModule : MonoBehaviour
    {
        [SerializeField] private EventTrigger trigger;
        
        [SerializeField] private float duration = 0.2f;
        [SerializeField] private float scaling = 0.95f;

        private Tween scaleUp;
        private Tween scaleDown;

        private bool isScaled;
        
        private void OnValidate()
        {
            if (trigger is null) trigger = GetComponent<EventTrigger>();
        }

        private void Awake()
        {
            // Both targets come from the scale at Awake, so later scale changes from elsewhere are
            // overwritten.
            scaleUp = transform.DOScale(transform.localScale * scaling, duration)
                .SetAutoKill(false)
                .Pause();
            
            scaleDown = transform.DOScale(transform.localScale, duration)
                .SetAutoKill(false)
                .SetDelay(0.1f)
                .Pause();

            EventTrigger.Entry entryScaleDown = new EventTrigger.Entry
            {
                eventID = EventTriggerType.PointerUp
            };
            
            EventTrigger.Entry entryScaleUp = new EventTrigger.Entry
            {
                eventID = EventTriggerType.PointerDown
            };
            
            // Pointer exit also restores, so dragging off without releasing does not leave the
            // object shrunk.
            EventTrigger.Entry entryScaleDownSafe = new EventTrigger.Entry
            {
                eventID = EventTriggerType.PointerExit
            };

            trigger.triggers.Add(entryScaleDownSafe);
            trigger.triggers.Add(entryScaleUp);
            trigger.triggers.Add(entryScaleDown);
            
            entryScaleDown.callback.AddListener(_ => ScaleDown());
            entryScaleUp.callback.AddListener(_ => ScaleUp());
            entryScaleDownSafe.callback.AddListener(_ => ScaleDown());
        }

        private void ScaleUp()
        {
            isScaled = true;
            scaleUp.Restart();
        }

        private void ScaleDown()
        {
            // Without this flag, exit after release would restart the restore a second time.
            if (!isScaled) return;
            
            scaleDown.Restart();
            isScaled = false;
        }
    }
}

/*
 * Gives a pressable object a press effect. On pointer down it shrinks to a fraction of its scale,
 * and on pointer up or exit it eases back after a short delay. Both tweens are built once in Awake
 * and restarted on each event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Utils.Moduls
{
    [RequireComponent(typeof(EventTrigger))]
    public class ScaleOnClickModule : MonoBehaviour
    {
        [SerializeField] private EventTrigger trigger;
        
        [SerializeField] private float duration = 0.2f;
        [SerializeField] private float scaling = 0.95f;

        private Tween shrinkTween;
        private Tween restoreTween;

        private bool isScaled;
        
        private void OnValidate()
        {
            if (trigger is null) trigger = GetComponent<EventTrigger>();
        }

        private void Awake()
        {
            // Targets come from localScale at Awake, so scale 1 with scaling 0.95 presses to 0.95;
            // auto-kill off keeps both tweens alive for Restart.
            shrinkTween = transform.DOScale(transform.localScale * scaling, duration)
                .SetAutoKill(false)
                .Pause();
            
            restoreTween = transform.DOScale(transform.localScale, duration)
                .SetAutoKill(false)
                .SetDelay(0.1f)
                .Pause();

            EventTrigger.Entry entryRestore = new EventTrigger.Entry
            {
                eventID = EventTriggerType.PointerUp
            };
            
            EventTrigger.Entry entryShrink = new EventTrigger.Entry
            {
                eventID = EventTriggerType.PointerDown
            };
            
            EventTrigger.Entry entryRestoreSafe = new EventTrigger.Entry
            {
                eventID = EventTriggerType.PointerExit
            };

            // Listeners are added after the entries are listed; this works because the trigger
            // holds these same entry objects.
            trigger.triggers.Add(entryRestoreSafe);
            trigger.triggers.Add(entryShrink);
            trigger.triggers.Add(entryRestore);
            
            entryRestore.callback.AddListener(_ => Restore());
            entryShrink.callback.AddListener(_ => Shrink());
            entryRestoreSafe.callback.AddListener(_ => Restore());
        }

        private void Shrink()
        {
            isScaled = true;
            shrinkTween.Restart();
        }

        private void Restore()
        {
            // The flag stops an exit that follows an up, or an exit with no press, from replaying
            // the restore.
            if (!isScaled) return;
            
            restoreTween.Restart();
            isScaled = false;
        }
    }
}

/*
 * Forwards Unity lifecycle callbacks (awake, enable, start, every-frame update, disable) to
 * UnityEvents set in the inspector, skipping each event that has no persistent listener.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Utils
{
    public class UnityCallbackEvents : MonoBehaviour
    {
        [SerializeField] private UnityEvent onAwake = new();
        [SerializeField] private UnityEvent onEnable = new();
        [SerializeField] private UnityEvent onStart = new();
        [SerializeField] private UnityEvent onUpdate = new();
        [SerializeField] private UnityEvent onDisable = new();

        private bool _validAwake;
        private bool _validEnable;
        private bool _validStart;
        private bool _validUpdate;
        private bool _validDisable;

        private void Awake()
        {
            ValidateUnityEventsFromInspector();
            if (_validAwake) onAwake.Invoke();
        }

        private void OnEnable()
        {
            if (_validEnable) onEnable.Invoke();
        }

        private void Start()
        {
            if (_validStart) onStart.Invoke();
        }

        private void Update()
        {
            // The cached flag avoids invoking an empty event every frame.
            if (_validUpdate) onUpdate.Invoke();
        }

        private void OnDisable()
        {
            if (_validDisable) onDisable.Invoke();
        }

        /// <summary>
        /// Counts only persistent listeners and runs once, in Awake, which Unity calls before the
        /// first OnEnable. Listeners added at runtime with AddListener fire only if the event also
        /// has an inspector listener.
        /// </summary>
        private void ValidateUnityEventsFromInspector()
        {
            _validAwake = onAwake.GetPersistentEventCount() != 0;
            _validEnable = onEnable.GetPersistentEventCount() != 0;
            _validStart = onStart.GetPersistentEventCount() != 0;
            _validUpdate = onUpdate.GetPersistentEventCount() != 0;
            _validDisable = onDisable.GetPersistentEventCount() != 0;
        }
    }
}

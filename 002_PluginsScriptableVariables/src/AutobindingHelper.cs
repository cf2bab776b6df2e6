/*
 * Forwards Unity's Awake, Start, OnEnable, OnDisable and OnDestroy messages to public delegate
 * fields. Plain objects such as ScriptableVarAutoBinding can then follow a GameObject's life
 * cycle. A field left null is skipped.
 */
using System;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class AutobindingHelper : MonoBehaviour
    {
        public Action onAwake;
        public Action onStart;
        public Action onEnable;
        public Action onDisable;
        public Action onDestroy;

        private void Awake()
            => onAwake?.Invoke();

        private void Start()
            => onStart?.Invoke();

        private void OnEnable()
            => onEnable?.Invoke();

        private void OnDisable()
            => onDisable?.Invoke();

        private void OnDestroy()
            => onDestroy?.Invoke();
    }
}

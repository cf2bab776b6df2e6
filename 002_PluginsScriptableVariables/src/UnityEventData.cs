/*
 * Serialized settings for one Unity event hook: whether it is used, its binding and call modes,
 * and a foldout flag.
 */
using System;
using JetBrains.Annotations;
using UnityEngine.Events;

namespace Plugins.ScriptableVariables
{
    [Serializable]
    public class UnityEventData
    {
        [UnityEngine.SerializeField] 
        public bool useUnityEvent;
        [UnityEngine.SerializeField] [UsedImplicitly]
        public bool toggleFoldout;
        [UnityEngine.SerializeField] 
        public ScriptableVarUtils.AutoBindingMode bindingMode;
        [UnityEngine.SerializeField] 
        public ScriptableVarUtils.CallMode callMode;

        public UnityEventData()
        {
            // New entries start with the foldout flag set to true.
            toggleFoldout = true;
        }
    }
}

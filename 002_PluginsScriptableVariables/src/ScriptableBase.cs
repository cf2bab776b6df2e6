/*
 * ScriptableObject base adding a multi-line description field shown in the Inspector.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    public class ScriptableBase : ScriptableObject
    {
        [SerializeField, UsedImplicitly, TextArea(1, 25)]
        private string description;
    }
}

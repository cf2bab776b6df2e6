/*
 * Create-menu entry and concrete ScriptableVar subclass for Mail.ScriptableObjects.IncomingMail;
 * it adds only the DisplayType constant.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables.Generated.IncomingMail
{
    [CreateAssetMenu (menuName = "Scriptable Variables/IncomingMail/Variable")]
    public class IncomingMailVar : ScriptableVar<Mail.ScriptableObjects.IncomingMail>
    {
        [UsedImplicitly] private const string DisplayType = "IncomingMail";
    }
}

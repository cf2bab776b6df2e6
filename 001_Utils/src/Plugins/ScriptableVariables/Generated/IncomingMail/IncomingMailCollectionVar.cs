/*
 * Create-menu entry and concrete ScriptableCollectionVar subclass for
 * Mail.ScriptableObjects.IncomingMail; it adds only the DisplayType constant.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables.Generated.IncomingMail
{
    [CreateAssetMenu (menuName = "Scriptable Variables/IncomingMail/Collection")]
    public class IncomingMailCollectionVar : ScriptableCollectionVar<Mail.ScriptableObjects.IncomingMail>
    {
        [UsedImplicitly] private const string DisplayType = "IncomingMail";
    }
}

/*
 * Serializable UnityEvent carrying one Mail.ScriptableObjects.IncomingMail to inspector-assigned
 * handlers.
 */
using System;
using UnityEngine.Events;

namespace Plugins.ScriptableVariables.Generated.IncomingMail
{
    [Serializable]
    public class IncomingMailEvent : UnityEvent<Mail.ScriptableObjects.IncomingMail>
    {
    }
}

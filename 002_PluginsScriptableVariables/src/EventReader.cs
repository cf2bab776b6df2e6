/*
 * Read-side event property that adds nothing to the shared event base.
 */
using System;
using Sigtrap.Relays;

namespace Plugins.ScriptableVariables
{
    [Serializable]
    public class EventReader : BaseEventProperty
    {
    }
}

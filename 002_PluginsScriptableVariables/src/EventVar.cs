/*
 * An asset that carries an event with no argument. Listeners attach through BindListener or the
 * exposed relay link, and Dispatch calls every enabled listener.
 */
using JetBrains.Annotations;
using Sigtrap.Relays;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    [CreateAssetMenu(menuName = "Scriptable Variables/Event")]
    public class EventVar : ScriptableBase
    {
        [UsedImplicitly]
        private const string DisplayType = "Event";

        private readonly Relay relay = new Relay();

        public IRelayLink Relay => relay.link;

        /// <summary>
        /// When callNow is set, the listener runs once right away, before it is bound. The returned
        /// binding can later enable or disable it.
        /// </summary>
        public IRelayBinding BindListener(System.Action listener, bool callNow = false)
        {
            if (callNow)
                listener();

            return relay.BindListener(listener, false);
        }

        public void Dispatch()
            => relay.Dispatch();
    }
}

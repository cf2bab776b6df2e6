/*
 * Wrappers that expose only the listener side of a relay. Each link forwards add, add-once, remove
 * and bind calls unchanged to the relay it was built with, so a holder can subscribe but has no
 * Dispatch to call. One subclass per arity, from zero to four arguments, fixes the delegate to the
 * matching System.Action.
 */
namespace Sigtrap.Relays.Link
{
    /// <summary>
    /// Passes the listener calls on to the relay it was made for and hides its Dispatch.
    /// </summary>
    /// <typeparam name="TDelegate">Listener type.</typeparam>
    public abstract class RelayLinkBase<TDelegate> : IRelayLinkBase<TDelegate> where TDelegate : System.Delegate
    {
        /// <summary>
        /// Set once in the constructor and never checked, so a null relay fails with
        /// NullReferenceException on the first forwarded call.
        /// </summary>
        private readonly IRelayLinkBase<TDelegate> _relay;

        protected RelayLinkBase(IRelayLinkBase<TDelegate> relay)
        {
            _relay = relay;
        }

        public void AddListener(TDelegate listener, bool allowDuplicates = false)
        {
            _relay.AddListener(listener, allowDuplicates);
        }

        public void AddOnce(TDelegate listener, bool allowDuplicates = false)
        {
            _relay.AddOnce(listener, allowDuplicates);
        }

        public void RemoveListener(TDelegate listener)
        {
            _relay.RemoveListener(listener);
        }

        /// <summary>
        /// Hands back whatever binding the relay creates; the link keeps no record of it.
        /// </summary>
        public IRelayBinding BindListener(TDelegate listener, bool allowDuplicates = false)
        {
            return _relay.BindListener(listener, allowDuplicates);
        }
    }

    public class RelayLink : RelayLinkBase<System.Action>, IRelayLink
    {
        /// <summary>
        /// Taking IRelayLink rather than the base interface means only a relay of the same arity
        /// can be wrapped.
        /// </summary>
        public RelayLink(IRelayLink relay) : base(relay)
        {
        }
    }

    public class RelayLink<T> : RelayLinkBase<System.Action<T>>, IRelayLink<T>
    {
        public RelayLink(IRelayLink<T> relay) : base(relay)
        {
        }
    }

    public class RelayLink<T, U> : RelayLinkBase<System.Action<T, U>>, IRelayLink<T, U>
    {
        public RelayLink(IRelayLink<T, U> relay) : base(relay)
        {
        }
    }

    public class RelayLink<T, U, V> : RelayLinkBase<System.Action<T, U, V>>, IRelayLink<T, U, V>
    {
        public RelayLink(IRelayLink<T, U, V> relay) : base(relay)
        {
        }
    }

    public class RelayLink<T, U, V, W> : RelayLinkBase<System.Action<T, U, V, W>>, IRelayLink<T, U, V, W>
    {
        public RelayLink(IRelayLink<T, U, V, W> relay) : base(relay)
        {
        }
    }
}

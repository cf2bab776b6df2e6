namespace Sigtrap.Relays
{
    /// <summary>
    /// The listener side of a relay: listeners can be added and removed, but not dispatched.
    /// </summary>
    /// <typeparam name="TDelegate">Listener type.</typeparam>
    public interface IRelayLinkBase<TDelegate> where TDelegate : System.Delegate
    {
        /// <summary>
        /// Without allowDuplicates a listener that is already added is not added again.
        /// </summary>
        void AddListener(TDelegate listener, bool allowDuplicates = false);

        /// <summary>
        /// The listener runs on the next dispatch only and is then removed.
        /// </summary>
        void AddOnce(TDelegate listener, bool allowDuplicates = false);

        /// <summary>
        /// Removes the most recently added occurrence from the persistent and from the one-time
        /// listeners.
        /// </summary>
        void RemoveListener(TDelegate listener);

        /// <summary>
        /// Adds the listener like AddListener and returns a binding that switches it on and off.
        /// </summary>
        IRelayBinding BindListener(TDelegate listener, bool allowDuplicates = false);
    }

    public interface IRelayLink : IRelayLinkBase<System.Action>
    {
    }

    public interface IRelayLink<T> : IRelayLinkBase<System.Action<T>>
    {
    }

    public interface IRelayLink<T, U> : IRelayLinkBase<System.Action<T, U>>
    {
    }

    public interface IRelayLink<T, U, V> : IRelayLinkBase<System.Action<T, U, V>>
    {
    }

    public interface IRelayLink<T, U, V, W> : IRelayLinkBase<System.Action<T, U, V, W>>
    {
    }
}

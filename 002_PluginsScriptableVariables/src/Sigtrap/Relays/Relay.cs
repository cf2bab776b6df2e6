namespace Sigtrap.Relays
{
    /// <summary>
    /// Standard dispatcher with no type specification.
    /// </summary>
    public class Relay : RelayBase<System.Action>, IRelayLink
    {
        /// <summary>
        /// Created on first access to link and reused afterwards. _hasLink records whether it
        /// exists.
        /// </summary>
        private IRelayLink _link;

        public IRelayLink link
        {
            get
            {
                if (!_hasLink)
                {
                    _link = new Link.RelayLink(this);
                    _hasLink = true;
                }

                return _link;
            }
        }

        /// <summary>
        /// Persistent listeners run from last to first. Removing the current slot only shifts slots
        /// that were already visited, so none still pending is skipped.
        /// </summary>
        public void Dispatch()
        {
            uint i;
            for (i = _count; i > 0u; --i)
            {
                // If listeners were removed during the pass and the count fell below the index,
                // the dispatch stops with the shared out-of-range exception instead of reading a
                // stale slot.
                if (i > _count)
                {
                    throw _eIOOR;
                }

                if (_listeners[i - 1] != null)
                {
                    _listeners[i - 1]();
                }
                else
                {
                    // A null slot is compacted away rather than called.
                    RemoveAt(i - 1);
                }
            }

            // One-time listeners also run from last to first. Each is removed before its call, so
            // one that dispatches again or throws has still run only once.
            for (i = _onceCount; i > 0u; --i)
            {
                if (_listenersOnce[i - 1] != null)
                {
                    System.Action listener = _listenersOnce[i - 1];
                    // RemoveAt returns the new count, which replaces _onceCount.
                    _onceCount = RemoveAt(_listenersOnce, _onceCount, i - 1u);
                    listener();
                }
            }
        }
    }

    /// <summary>
    /// Standard dispatcher accepting one type.
    /// </summary>
    /// <typeparam name="T">Constraint for listeners.</typeparam>
    public class Relay<T> : RelayBase<System.Action<T>>, IRelayLink<T>
    {
        private IRelayLink<T> _link;

        public IRelayLink<T> link
        {
            get
            {
                if (!_hasLink)
                {
                    _link = new Link.RelayLink<T>(this);
                    _hasLink = true;
                }

                return _link;
            }
        }

        /// <summary>
        /// Same order and removal rules as the parameterless Dispatch, and every listener receives
        /// the same t.
        /// </summary>
        public void Dispatch(T t)
        {
            uint i;
            for (i = _count; i > 0u; --i)
            {
                if (i > _count)
                {
                    throw _eIOOR;
                }

                if (_listeners[i - 1] != null)
                {
                    _listeners[i - 1](t);
                }
                else
                {
                    RemoveAt(i - 1);
                }
            }

            for (i = _onceCount; i > 0u; --i)
            {
                if (_listenersOnce[i - 1] != null)
                {
                    System.Action<T> listener = _listenersOnce[i - 1];
                    _onceCount = RemoveAt(_listenersOnce, _onceCount, i - 1u);
                    listener(t);
                }
            }
        }
    }

    /// <summary>
    /// Standard dispatcher accepting two types.
    /// </summary>
    /// <typeparam name="T">First constraint for listeners.</typeparam>
    /// <typeparam name="U">Second constraint for listeners.</typeparam>
    public class Relay<T, U> : RelayBase<System.Action<T, U>>, IRelayLink<T, U>
    {
        /// <summary>
        /// The two-, three- and four-argument relays here only provide the cached link.
        /// </summary>
        private IRelayLink<T, U> _link;

        public IRelayLink<T, U> link
        {
            get
            {
                if (!_hasLink)
                {
                    _link = new Link.RelayLink<T, U>(this);
                    _hasLink = true;
                }

                return _link;
            }
        }
    }

    /// <summary>
    /// Standard dispatcher accepting three types.
    /// </summary>
    /// <typeparam name="T">First constraint for listeners.</typeparam>
    /// <typeparam name="U">Second constraint for listeners.</typeparam>
    /// <typeparam name="V">Third constraint for listeners.</typeparam>
    public class Relay<T, U, V> : RelayBase<System.Action<T, U, V>>, IRelayLink<T, U, V>
    {
        private IRelayLink<T, U, V> _link;

        public IRelayLink<T, U, V> link
        {
            get
            {
                if (!_hasLink)
                {
                    _link = new Link.RelayLink<T, U, V>(this);
                    _hasLink = true;
                }

                return _link;
            }
        }
    }

    /// <summary>
    /// Standard dispatcher accepting four types.
    /// </summary>
    /// <typeparam name="T">First constraint for listeners.</typeparam>
    /// <typeparam name="U">Second constraint for listeners.</typeparam>
    /// <typeparam name="V">Third constraint for listeners.</typeparam>
    /// <typeparam name="W">Fourth constraint for listeners.</typeparam>
    public class Relay<T, U, V, W> : RelayBase<System.Action<T, U, V, W>>, IRelayLink<T, U, V, W>
    {
        private IRelayLink<T, U, V, W> _link;

        public IRelayLink<T, U, V, W> link
        {
            get
            {
                if (!_hasLink)
                {
                    _link = new Link.RelayLink<T, U, V, W>(this);
                    _hasLink = true;
                }

                return _link;
            }
        }
    }
}

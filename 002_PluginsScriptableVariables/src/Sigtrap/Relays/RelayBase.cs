namespace Sigtrap.Relays
{
    /// <summary>
    /// Listener storage shared by all relays; the relays themselves dispatch.
    /// </summary>
    /// <typeparam name="TDelegate">Listener type.</typeparam>
    public abstract class RelayBase<TDelegate> : IRelayLinkBase<TDelegate> where TDelegate : System.Delegate
    {
        /// <summary>
        /// Thrown by Dispatch when the count fell below its index during a pass.
        /// </summary>
        protected static readonly System.IndexOutOfRangeException _eIOOR =
            new System.IndexOutOfRangeException("The listener count fell below the dispatch index.");

        /// <summary>
        /// Persistent listeners in the order they were added; every slot from _count on is null.
        /// Removing a listener only clears its slot and Dispatch compacts the slot when it reaches
        /// it, so a removal during a dispatch never moves a listener that is still pending.
        /// </summary>
        protected TDelegate[] _listeners = new TDelegate[0];
        protected uint _count;

        /// <summary>
        /// One-time listeners, kept the same way.
        /// </summary>
        protected TDelegate[] _listenersOnce = new TDelegate[0];
        protected uint _onceCount;

        protected bool _hasLink;

        public void AddListener(TDelegate listener, bool allowDuplicates = false)
        {
            if (allowDuplicates || !Find(_listeners, _count, listener, out _))
            {
                _count = Add(ref _listeners, _count, listener);
            }
        }

        public void AddOnce(TDelegate listener, bool allowDuplicates = false)
        {
            if (allowDuplicates || !Find(_listenersOnce, _onceCount, listener, out _))
            {
                _onceCount = Add(ref _listenersOnce, _onceCount, listener);
            }
        }

        public void RemoveListener(TDelegate listener)
        {
            ClearListener(listener);

            uint index;
            if (Find(_listenersOnce, _onceCount, listener, out index))
            {
                _listenersOnce[index] = null;

                // The one-time pass skips null slots without compacting them, so trailing ones are
                // dropped here. Slots past the count stay null, which that pass also skips.
                while (_onceCount > 0u && _listenersOnce[_onceCount - 1u] == null)
                {
                    --_onceCount;
                }
            }
        }

        public IRelayBinding BindListener(TDelegate listener, bool allowDuplicates = false)
        {
            AddListener(listener, allowDuplicates);
            return new Binding(this, listener, allowDuplicates);
        }

        protected void RemoveAt(uint index)
        {
            _count = RemoveAt(_listeners, _count, index);
        }

        /// <summary>
        /// Shifts the slots above index down by one, clears the freed last slot and returns the new
        /// count.
        /// </summary>
        protected uint RemoveAt(TDelegate[] array, uint count, uint index)
        {
            System.Array.Copy(array, index + 1u, array, index, count - index - 1u);
            array[count - 1u] = null;
            return count - 1u;
        }

        private void ClearListener(TDelegate listener)
        {
            uint index;
            if (Find(_listeners, _count, listener, out index))
            {
                _listeners[index] = null;
            }
        }

        private static uint Add(ref TDelegate[] array, uint count, TDelegate listener)
        {
            if (count == array.Length)
            {
                System.Array.Resize(ref array, count == 0u ? 4 : (int)count * 2);
            }

            array[count] = listener;
            return count + 1u;
        }

        /// <summary>
        /// Searches from the most recently added slot down.
        /// </summary>
        private static bool Find(TDelegate[] array, uint count, TDelegate listener, out uint index)
        {
            for (index = count; index > 0u; --index)
            {
                if (listener.Equals(array[index - 1u]))
                {
                    --index;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Remembers whether its listener is on, so repeating Enable with the same state does not
        /// add or remove it twice.
        /// </summary>
        private class Binding : IRelayBinding
        {
            private readonly RelayBase<TDelegate> _relay;
            private readonly TDelegate _listener;
            private readonly bool _allowDuplicates;
            private bool _enabled = true;

            public Binding(RelayBase<TDelegate> relay, TDelegate listener, bool allowDuplicates)
            {
                _relay = relay;
                _listener = listener;
                _allowDuplicates = allowDuplicates;
            }

            public void Enable(bool enable)
            {
                if (enable == _enabled)
                {
                    return;
                }

                _enabled = enable;
                if (enable)
                {
                    _relay.AddListener(_listener, _allowDuplicates);
                }
                else
                {
                    _relay.ClearListener(_listener);
                }
            }
        }
    }
}

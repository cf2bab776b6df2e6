namespace Sigtrap.Relays
{
    /// <summary>
    /// Handle to one listener added by BindListener.
    /// </summary>
    public interface IRelayBinding
    {
        /// <summary>
        /// true adds the listener back, false removes it. Repeating the current state does nothing.
        /// </summary>
        void Enable(bool enable);
    }
}

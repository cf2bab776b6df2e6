namespace Mail.ScriptableObjects
{
    /// <summary>
    /// Common type of incoming and outgoing mails.
    /// </summary>
    public interface IMail
    {
    }
}

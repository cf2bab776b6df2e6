namespace Mail.ScriptableObjects
{
    /// <summary>
    /// How well a sent answer matched the expected evidences.
    /// </summary>
    public enum AnswerQuality
    {
        PERFECT,
        AVERAGE,
        POOR,
    }
}

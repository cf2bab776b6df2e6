using Utils;

namespace Mail.ScriptableObjects
{
    /// <summary>
    /// One of the replies an OutgoingMail offers.
    /// </summary>
    public interface IAnswer
    {
        string Subject { get; }

        void Reset();

        void SendAnswer(GameSettings gameSettings, AnswerQuality quality);
    }
}

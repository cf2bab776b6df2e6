/*
 * Asset for the player's reply to one incoming mail, holding one or more answer options and the
 * index of the chosen one. Sender details come from GameSettings. The receiver comes from the
 * linked IncomingMail, which sets itself here when it is enabled. SendMail sends the chosen answer
 * with its quality and marks the incoming mail answered.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;
using Utils;

namespace Mail.ScriptableObjects
{
    
    /// <summary>
    /// The outgoing mail that player answers with
    /// </summary>
    [CreateAssetMenu(menuName = "Mail/Outgoing")]
    public class OutgoingMail : ScriptableObject, IMail
    {
        public bool seen;

        /// <summary>
        /// Index into answers that CurrentSubject, CurrentAnswer and SendMail all use. Reset
        /// returns it to 0.
        /// </summary>
        public int answerIndex;
        
        [Header("Settings")]
        [SerializeField] private GameSettings gameSettings;

        [Header("Answers")]
        [SerializeField, SerializeReference] private List<IAnswer> answers = new List<IAnswer>();

        public string CurrentSubject => answers[answerIndex].Subject;
        public IAnswer CurrentAnswer => answers[answerIndex];
        public string Signature => gameSettings.PlayerSignature;
        public Sprite Icon => gameSettings.PlayerMailLogo;
        public string Date => gameSettings.Date;
        public string Sender => gameSettings.PlayerName;
        public string SenderMail => gameSettings.PlayerMail;
        public string Receiver => IncomingMail.Sender;
        public string FullSender => Sender + " <" + SenderMail + ">";
        
        public int NumberAnswers => answers.Count;
        public bool HasMultipleAnswers => answers.Count > 1;
        /// <summary>
        /// The setter is public but the getter is private. IncomingMail assigns this in its
        /// OnEnable when it has an answer.
        /// </summary>
        public IncomingMail IncomingMail { private get; set; }
        public List<string> AnswerSubjects => answers.Select(x => x.Subject).ToList();

        public void Reset()
        {
            answerIndex = 0;
            seen = false;
            answers.ForEach(x => x.Reset());
        }
        
        [UsedImplicitly]
        public void SendMail()
        {
            // The quality is read from the chosen answer as a DragAndDropAnswer and passed to
            // SendAnswer along with the settings. Marking the incoming mail answered afterwards
            // updates the tracking lists and notifies requirement listeners.
            answers[answerIndex].SendAnswer(gameSettings, ((DragAndDropAnswer)CurrentAnswer).GetQuality());

            IncomingMail.MarkAsAnswered();
        }

        public string GetSubject(int index)
        {
            return answers[index].Subject;
        }
    }
}

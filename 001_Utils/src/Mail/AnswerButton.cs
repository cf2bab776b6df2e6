/*
 * Decides, when the button is pressed, whether the answer to the selected mail may be sent, and
 * raises one of two events in response. A bool setting lets answers go out without evidence.
 */
using UnityEngine;
using Plugins.ScriptableVariables;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using Mail.ScriptableObjects;

namespace Mail
{
    public class AnswerButton : MonoBehaviour
    {
        [Header("Variables")]
        [SerializeField]
        private BoolReader                       sendAnswersWithoutEvidences;
        [SerializeField]
        private EventWriter                      onAnswerWasSent;
        [SerializeField]
        private EventWriter                      onAnswerRejected;
        [SerializeField]
        private IncomingMailReader               selectedMail;

        private OutgoingMail CurrentMail  => selectedMail.Value.outgoingMail;
        private DragAndDropAnswer CurrentAnswer => (DragAndDropAnswer) CurrentMail.CurrentAnswer;

        public void ButtonPressed()
        {
            // The setting is checked first, so when it is true CurrentAnswer is never read and the
            // cast to DragAndDropAnswer is skipped.
            if(sendAnswersWithoutEvidences.Value || CurrentAnswer.CanSendAnswer)
            {
                onAnswerWasSent.Dispatch();
            }
            else
            {
                onAnswerRejected.Dispatch();
            }
        }
    }
}

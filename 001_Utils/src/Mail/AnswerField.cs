/*
 * Builds one answer slot of the selected mail's outgoing answer by instantiating one evidence
 * element for each evidence entry in that slot's sentence. It then lets callers find which element
 * already holds a given evidence. Initialize must run before TryGetDuplicate can find anything,
 * because the list it searches is filled only there.
 */
using System.Collections.Generic;
using UnityEngine;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using Mail.ScriptableObjects;

namespace Mail
{
    public class AnswerField : MonoBehaviour
    {
        [Header("Variables")]
        [SerializeField]
        private IncomingMailWriter               selectedMail;

        [Header("References")]
        [SerializeField]
        private Transform                        evidenceParent;

        [Header("Prefabs")]
        [SerializeField]
        private AnswerFieldEvidence              evidencePrefab;

        private readonly List<AnswerFieldEvidence> answerFields = new List<AnswerFieldEvidence>();

        private DragAndDropAnswer Answer => (DragAndDropAnswer) Mail.CurrentAnswer;
        private OutgoingMail Mail => selectedMail.Value.outgoingMail;

        public void Initialize(int answerPosition)
        {
            var sentence = Answer.GetAnswerFieldContent(answerPosition);

            // Each element gets the slot position and its own index. For example, a sentence with
            // three entries yields elements 0, 1 and 2 for the same slot.
            for (int i = 0; i < sentence.evidenceDatas.Length; i++)
            {
                CreateAnswerFieldEvidence(answerPosition, i, sentence.evidenceDatas[i]);
            }
        }

        private void CreateAnswerFieldEvidence(int answerIndex, int evidenceIndex, SO.EvidenceData evidenceData)
        {
            AnswerFieldEvidence fieldEvidence = Instantiate(evidencePrefab, evidenceParent);
            fieldEvidence.Initialize(this, answerIndex, evidenceIndex, evidenceData.category);
            answerFields.Add(fieldEvidence);
        }

        public bool TryGetDuplicate(SO.EvidenceData evidence, out AnswerFieldEvidence duplicate)
        {
            duplicate = null;

            foreach (AnswerFieldEvidence field in answerFields)
            {
                // Elements that report no evidence are skipped. The first element whose evidence
                // equals the given one wins, so later elements are never checked.
                if(field.TryGetEvidenceData(out SO.EvidenceData evidenceData) && evidenceData == evidence)
                {
                    duplicate = field;
                    break;
                }
            }
            return duplicate != null;
        }
    }
}

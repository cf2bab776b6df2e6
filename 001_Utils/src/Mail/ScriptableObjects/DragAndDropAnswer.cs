/*
 * Models a mail reply that the player builds by dropping evidence into answer fields.
 * answerFieldContents holds the expected evidence for each field. cachedAnswers mirrors its shape
 * with slots the player fills through the Add, Get and Clear methods. Those methods index into the
 * structure that Reset builds, so Reset runs first. CanSendAnswer requires every slot to be
 * filled. GetQuality then counts the correct drops, and SendAnswer deducts coffee and fires the
 * events for the given quality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugins.ScriptableVariables;
using SO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using Utils;
using Utils.Localization;

namespace Mail.ScriptableObjects
{
    [Serializable]
    public class DragAndDropAnswer : IAnswer
    {
        public int TextCount => texts.Count;
        public string Subject => LocalizationUtils.GetLocalizedStringImmediate(subject, "");

        public int AnswerFieldCount => answerFieldContents.Length;
        /// <summary>
        /// Counts every expected slot across all fields; for example, fields holding 2 and 3
        /// evidences give 5.
        /// </summary>
        public int NumExpectedEvidences => answerFieldContents.Sum(x => x.evidenceDatas.Length);
        public bool ExpectsEvidences => NumExpectedEvidences > 0;

        /// <summary>
        /// True when nothing is expected, or when the filled slots equal the expected count; with 5
        /// expected and 4 filled, it is false.
        /// </summary>
        public bool CanSendAnswer => !ExpectsEvidences || NumExpectedEvidences == GetNumCachedEvidences();

        [SerializeField]
        private int coffeeSips = 1;

        [SerializeField]
        private LocalizedString subject;

        [SerializeField]
        private List<LocalizedString> texts = new List<LocalizedString>();

        [SerializeField]
        private AnswerFieldContent[] answerFieldContents;

        [SerializeField]
        private UnityEvent onAnswerWasSent;

        [SerializeField]
        private UnityEvent onPerfectAnswerWasSent;

        [SerializeField]
        private UnityEvent onAverageAnswerWasSent;

        [SerializeField]
        private UnityEvent onPoorAnswerWasSent;

        [SerializeField]
        private AnswerFieldContent[] cachedAnswers;

        public void SendAnswer(GameSettings gameSettings, AnswerQuality quality)
        {
            // The counter is reduced by coffeeSips, which is 1 unless set on the asset; no lower
            // bound is applied here.
            gameSettings.CoffeeCounter.Value -= coffeeSips;

            TriggerAnswerUnityEvents(quality);
        }

        public void Reset()
        {
            // Discards earlier drops. Builds one field per expected field with the same slot
            // count, and every slot starts as null.
            cachedAnswers = new AnswerFieldContent[answerFieldContents.Length];
            for (int i = 0; i < answerFieldContents.Length; i++)
            {
                cachedAnswers[i] = new AnswerFieldContent { evidenceDatas = new EvidenceData[answerFieldContents[i].evidenceDatas.Length] };
            }
        }

        public string GetText(int index)
        {
            return LocalizationUtils.GetLocalizedStringImmediate(texts[index], "");
        }

        public void AddCachedAnswer(int answerIndex, int evidenceIndex, EvidenceData evidence)
        {
            // Overwrites any evidence already in that slot. The indices must fit the shape Reset
            // built.
            cachedAnswers[answerIndex].evidenceDatas[evidenceIndex] = evidence;
        }

        public List<EvidenceData> GetCachedAnswers(int answerIndex)
        {
            // Returns a new list that keeps the null entries for empty slots, so its length equals
            // the field's slot count.
            return cachedAnswers[answerIndex].evidenceDatas.ToList();
        }

        public bool GetCachedAnswer(int answerIndex, int evidenceIndex, out EvidenceData cachedEvidence)
        {
            cachedEvidence = cachedAnswers[answerIndex].evidenceDatas[evidenceIndex];
            return cachedEvidence != null;
        }

        /// <summary>
        /// Empties only the slot at evidenceIndex; the other drops in that field stay.
        /// </summary>
        public void ClearCachedAnswer(int answerIndex, int evidenceIndex)
        {
            cachedAnswers[answerIndex].evidenceDatas[evidenceIndex] = null;
        }

        public AnswerFieldContent GetAnswerFieldContent(int index)
        {
            return answerFieldContents[index];
        }

        public Dictionary<CategoryType, int> GetExpectedCategories(int index)
        {
            var expectedCategories = new Dictionary<CategoryType, int>();
            foreach (EvidenceData expectedEvidence in answerFieldContents[index].evidenceDatas)
            {
                // Tallies the expected evidence by category; for example, categories A, A, B give
                // {A: 2, B: 1}.
                if (expectedCategories.ContainsKey(expectedEvidence.category))
                {
                    expectedCategories[expectedEvidence.category]++;
                }
                else
                {
                    expectedCategories.Add(expectedEvidence.category, 1);
                }
            }

            return expectedCategories;
        }

        public AnswerQuality GetQuality()
        {
            if (!ExpectsEvidences)
            {
                // With no evidence expected, every send is rated perfect.
                return AnswerQuality.PERFECT;
            }

            int numCorrect = GetCorrectAnswerCount();
            if (numCorrect == 0)
            {
                // Zero correct drops rates poor, even when every slot is filled.
                return AnswerQuality.POOR;
            }

            // For example, 5 expected and 3 correct gives average, while 5 correct gives perfect.
            return numCorrect == NumExpectedEvidences ? AnswerQuality.PERFECT : AnswerQuality.AVERAGE;
        }

        private void TriggerAnswerUnityEvents(AnswerQuality quality)
        {
            // The general event always fires before the quality-specific one, so on an unknown
            // quality it has already run when the exception is thrown.
            onAnswerWasSent?.Invoke();
            switch (quality)
            {
                case AnswerQuality.PERFECT:
                    onPerfectAnswerWasSent?.Invoke();
                    break;
                case AnswerQuality.AVERAGE:
                    onAverageAnswerWasSent?.Invoke();
                    break;
                case AnswerQuality.POOR:
                    onPoorAnswerWasSent?.Invoke();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(quality), quality, null);
            }
        }

        private int GetNumCachedEvidences()
        {
            // Skips fields that are null and counts only the non-null slots across all fields.
            return cachedAnswers
                .Where(x => x != null)
                .SelectMany(x => x.evidenceDatas)
                .Count(t => t != null);
        }

        private int GetCorrectAnswerCount()
        {
            int sum = 0;
            for (int i = 0; i < cachedAnswers.Length; i++)
            {
                if (cachedAnswers[i] != null)
                {
                    // A drop counts as correct when it appears anywhere among its own field's
                    // expected evidence, whatever slot it sits in. A drop that belongs to a
                    // different field does not count.
                    sum += cachedAnswers[i].evidenceDatas
                        .Count(t => t != null && answerFieldContents[i].evidenceDatas.Contains(t));
                }
            }

            return sum;
        }
    }

    [Serializable]
    public class AnswerFieldContent
    {
        public EvidenceData[] evidenceDatas;
    }
}
